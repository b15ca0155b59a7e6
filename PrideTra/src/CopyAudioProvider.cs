/*
 * Loads all audio clips from the copyAudio bundle once AssetBundleProvider has loaded it, and
 * plays them by key through AudioSourcePool on a solo track, using data set by SetToMB20Voice.
 * LoadData must run first, because until then GetAudioClipByKey returns null. If the bundle is
 * missing, a fatal error is broadcast whose text key is built from the bundle name.
 */
using UnityEngine;
using PrideTra.Audio;
using PrideTra.Helpers;
using PrideTra.Messages;

namespace PrideTra
{
  public static class CopyAudioProvider
  {
    
    private static readonly string _bundleName = "copyAudio";
    private static AudioClip[] _audioFiles = null;
    
    public static bool IsAudioLoaded => _audioFiles != null;

    public static AudioClip GetAudioClipByKey(string key)
    {
      return IsAudioLoaded ? _audioFiles.FindByName(key) : null;
    }

    public static void PlayAudioClipByKey(string key)
    {
      AudioSourceData data = new AudioSourceData();
      data.SetToMB20Voice();
      data.clip = GetAudioClipByKey(key);
      AudioSourcePool.Play(data, new ActivationParams { isOnSoloTrack = true });
    }
    
    
    public static void LoadData()
    {
      Debug.Log("Loading audio data: Started");
      
      // GetAssetBundle lowers the name, so this looks up copyaudio.
      var bundle = AssetBundleProvider.GetAssetBundle(_bundleName);
      
      if(bundle != null)
      {
        _audioFiles = bundle.LoadAllAssets<AudioClip>();
      }
      else
      {
        MessageSystem.BroadCastToAll(new FatalErrorMessage(Loca.TextLocalization.Get($"error_{_bundleName}_assetbundles_load_failed")));
      }
      
      Debug.Log("Loading audio data: Completed");
    }
  }
}
