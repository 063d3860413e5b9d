/*
 * Starts the Steam API once per process through a shared static interface, pumps its callbacks
 * every frame, and shuts it down on destroy or quit. The first instance whose StartSteam succeeds
 * becomes the active instance. It adds the Stats and User components, survives scene loads and
 * subscribes to exception and overlay events. A later instance that finds the interface already
 * set removes itself. A failed start leaves the interface null, so a later StartSteam can try
 * again.
 */
using UnityEngine;
using ManagedSteam;
using ManagedSteam.Exceptions;
using ManagedSteam.CallbackStructures;
using ManagedSteam.SteamTypes;

public class Steamworks : MonoBehaviour 
{
    /// <summary>
    /// Only this instance clears the shared interface in OnDestroy, so destroying a duplicate does
    /// not shut Steam down.
    /// </summary>
    private static Steamworks activeInstance;
    string status;
    string achievementStatus;
    /// <summary>
    /// Null until initialization succeeds and again after Cleanup; Update and Cleanup check for
    /// null before using it.
    /// </summary>
    public static Steam SteamInterface { get; private set; }
    public bool error = false;
    private UserHasLicenseForAppResult hasLicense;

    private void Awake()
    {
        Steam.RestartAppIfNecessary(480);
        StartSteam();
    }

    public void StartSteam()
    {
        // The static interface acts as the guard: once set, any further instance takes the else
        // branch and destroys this component.
        if (SteamInterface == null)
        {
            bool error = false;
			// Each of the four handled failure types logs the status text and the exception
			// message, then marks the attempt as failed; any other exception type propagates out
			// of Awake.
			try 
			{
				SteamInterface = Steam.Initialize();
			} 
			catch (AlreadyLoadedException e) 
			{
				status = "The native dll is already loaded, this should not happen if ReleaseManagedResources is used and Steam.Initialize() is only called once.";
				Debug.LogError(status, this);
				Debug.LogError(e.Message, this);
				error = true;
			} 
			catch (SteamInitializeFailedException e) 
			{
				status = "Could not initialize the native Steamworks API. This is usually caused by a missing steam_appid.txt file or if the Steam client is not running.";
				Debug.LogError(status, this);
				Debug.LogError(e.Message, this);
				error = true;
			}
			catch (SteamInterfaceInitializeFailedException e) 
			{
				status = "Could not initialize the wanted versions of the Steamworks API. Make sure that you have the correct Steamworks SDK version. See the documentation for more info.";
				Debug.LogError(status, this);
				Debug.LogError(e.Message, this);
				error = true;
			}
			catch (System.DllNotFoundException e) 
			{
				status = "Could not load a dll file. Make sure that the steam_api.dll/libsteam_api.dylib file is placed at the correct location. See the documentation for more info.";
				Debug.LogError(status, this);
				Debug.LogError(e.Message, this);
				error = true;
			}

            if (error)
            {
                // Resetting to null keeps Update and Cleanup from touching a half-started
                // interface and lets a later call retry.
                SteamInterface = null;
                return;
            }

            status = "Steamworks initialized and ready to use.";
            this.gameObject.AddComponent<Stats>();
            this.gameObject.AddComponent<User>();
            // Keeps this object alive across scene loads so the interface keeps being updated
            // after the first scene unloads.
            DontDestroyOnLoad(this);
            activeInstance = this;
            SteamInterface.ExceptionThrown += ExceptionThrown;
            SteamInterface.Friends.GameOverlayActivated += OverlayToggle;
            hasLicense = SteamInterface.User.UserHasLicenseForApp(SteamInterface.User.GetSteamID(), SteamInterface.AppID);
        }
        else
            Destroy(this);
    }

    void OverlayToggle(GameOverlayActivated value)
    {
        if (value.Active)
            Debug.Log("Overlay shown");
        else
            Debug.Log("Overlay closed");
    }

    void ExceptionThrown(System.Exception e)
    {
        Debug.LogError("SteamworksScriptException --- " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
    }

    void Update()
    {
        // Pumps the interface each frame while it is initialized; event handlers such as
        // OverlayToggle and ExceptionThrown are reached from here.
        if (SteamInterface != null)
            SteamInterface.Update();
    }

    void OnDestroy()
    {
        if (Steamworks.activeInstance == this)
        {
            activeInstance = null;
            Cleanup();
        }
    }

    void OnApplicationQuit()
    {
        // Runs whichever instance receives it; because Cleanup nulls the interface, a later
        // OnDestroy on the active instance finds nothing left to release.
        Cleanup();
    }

    void Cleanup()
    {
        if (SteamInterface != null)
        {
            // In the editor only managed resources are released, which matches the
            // AlreadyLoadedException message above about reinitializing while the native library
            // stays loaded.
            if (UnityEngine.Application.isEditor)
            {
                SteamInterface.ReleaseManagedResources();
            }
            else
            {
                SteamInterface.Shutdown();
            }
            SteamInterface = null;
        }
    }
}
