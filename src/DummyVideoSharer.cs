using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using TordeRel.VideoSharing;

/// <summary>
/// A plain stand-in for the video service: it reports support on the mobile platforms and keeps
/// its recording state (recording, paused, stopped) from the calls it gets, recording no video.
/// </summary>
public class DummyVideoSharer : InitializationBehaviour, IDependencyObject, IVideoSharer
{
    public event Action<bool> RecordingEnabled;
    public event Action RecordingStarted;
    public event Action RecordingStopped;
    public event Action UploadCompleted;


    [SerializeField]
    bool isRecordingEnabled = true;
    bool IVideoSharer.isRecordingEnabled
    {
        get { return isRecordingEnabled; }
    }

    [SerializeField]
    bool isSupportedPlatform = true;
    bool IVideoSharer.isSupportedPlatform
    {
        // Video is recorded only on the mobile platforms.
        get { return isSupportedPlatform && (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer); }
    }

    
    [SerializeField]
    bool hasRecording;
    bool IVideoSharer.hasRecording
    {
        get { return hasRecording; }
    }


    bool isSharingInterfaceVisible;
    bool isRecording;
    bool isPaused;
    bool IVideoSharer.isRecording
    {
        get { return isRecording; }
    }

    bool IVideoSharer.isPaused
    {
        get { return isPaused; }
    }

    bool IVideoSharer.isStopped
    {
        get { return !isRecording && !isPaused; }
    }


    /// <summary>
    /// Starts, or resumes a paused recording, at once and raises RecordingStarted synchronously,
    /// unlike the Everyplay sharer, which waits for the library's callback.
    /// </summary>
    void IVideoSharer.StartRecording()
    {
        hasRecording = true;
        isRecording = true;
        isPaused = false;

        if (RecordingStarted != null)
            RecordingStarted();

        SetChanged();
    }

    void IVideoSharer.PauseRecording()
    {
        isRecording = false;
        isPaused = true;
        SetChanged();
    }

    /// <summary>
    /// hasRecording stays true after stopping, so the clip can still be shared.
    /// </summary>
    void IVideoSharer.StopRecording()
    {
        isRecording = false;
        isPaused = false;

        if (RecordingStopped != null)
            RecordingStopped();

        SetChanged();
    }

    void IVideoSharer.ShowSharingInterface()
    {
        isSharingInterfaceVisible = true;
        SetChanged();
    }

    void IVideoSharer.SetMetadata(Dictionary<string, object> data)
    {
    }


    protected override IEnumerable AwakeEx()
    {
        yield return base.AwakeEx();
    }


    /// <summary>
    /// Toggles only display the flags; their return values are discarded, so clicking them changes
    /// nothing.
    /// </summary>
    void OnGUI()
    {
        if (!isSharingInterfaceVisible)
            return;

        GUILayout.Box("Dummy Video Sharer");
        GUILayout.Toggle(hasRecording, "hasRecording");
        GUILayout.Toggle(isRecordingEnabled, "isRecordingEnabled");
        GUILayout.Toggle(isSupportedPlatform, "isSupportedPlatform");
        GUILayout.Toggle(isRecording, "isRecording");
        if(GUILayout.Button("Close"))
            isSharingInterfaceVisible = false;
        // Share raises UploadCompleted without clearing hasRecording, unlike the Everyplay
        // upload-start handler.
        if(GUILayout.Button("Share"))
        {
            if (UploadCompleted != null)
                UploadCompleted();

            isSharingInterfaceVisible = false;
        }
    }
}
