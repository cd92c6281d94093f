/*
 * Starts the Flurry analytics SDK when start is called, with crash reporting on and verbose
 * logging.
 */
using FlurrySDK;
using UnityEngine;

public class SDKIniter: CommonSingleton<SDKIniter>
{
    readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

    public static string Event_FBInitSucess = "event_fbInitSucess";
    
    public void start()
    {
        FlurryInit();
    }

    void FlurryInit()
    {
        // Build applies the builder's settings using FLURRY_API_KEY.
        new Flurry.Builder()
            .WithCrashReporting(true)
            .WithLogEnabled(true)
            .WithLogLevel(Flurry.LogLevel.VERBOSE)
            .Build(FLURRY_API_KEY);
    }
   

    void FBInitCallback()
    {

    }

   
    void AppsFlyerInit()
    {

    }
}
