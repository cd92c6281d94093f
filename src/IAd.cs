/*
 * Declares ad kinds and an IAd contract to init, request, check and show ads.
 */
using System;

public enum ADVType
{
    REWARD, INTERSTITIAL, BANNER, NATIVE
}

public interface IAd {

    void Request();

    void Init ();
    
    bool IsLoaded ();

    void Show (Action callback = null, string trigger = "unknown");
}
