using System;

/// <summary>
/// Marks a field that holds a content prefab (in a view: prefab:bundle/Name).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ContentSelectorAttribute : Attribute
{
}
