using Solsalor.GameCore;

/// <summary>
/// Texts by key: a number is a ConfLanguage id in the player's language; any other key is its own text.
/// </summary>
public class LocalizationAssistant : MonoBehaviourAssistant<LocalizationAssistant>
{
    public string this[string key]
    {
        get
        {
            int id;
            return int.TryParse(key, out id) ? BaseManager<LanguageManager>.Instance.GetText(id, BaseManager<MCacheInfoManager>.Instance.cacheInfo.Language) : key;
        }
    }
}
