using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TordeRel;
using VideoSharing = TordeRel.VideoSharing;

public class DummyVideoSharer : InitializationBehaviour, IDependencyObject, VideoSharing.IVideoSharer
{
    public event Action<bool> RecordingEnabled;
    public event Action RecordingStarted;
    public event Action RecordingStopped;
    public event Action UploadCompleted;


    [SerializeField]
    bool isRecordingEnabled = true;
    bool VideoSharing.IVideoSharer.isRecordingEnabled
    {
        get { return isRecordingEnabled; }
    }

    [SerializeField]
    bool isSupportedPlatform = true;
    bool VideoSharing.IVideoSharer.isSupportedPlatform
    {
        get { return isSupportedPlatform; }
    }

    
    [SerializeField]
    bool hasRecording;
    bool VideoSharing.IVideoSharer.hasRecording
    {
        get { return hasRecording; }
    }


    bool isSharingInterfaceVisible;
    bool isRecording;
    bool VideoSharing.IVideoSharer.isRecording
    {
        get { return isRecording; }
    }

    bool VideoSharing.IVideoSharer.isPaused
    {
        get { return false; }
    }

    bool VideoSharing.IVideoSharer.isStopped
    {
        get { return !isRecording; }
    }


    /// <summary>
    /// Starts at once and raises RecordingStarted synchronously, unlike the Everyplay sharer, which
    /// waits for the library's callback.
    /// </summary>
    void VideoSharing.IVideoSharer.StartRecording()
    {
        hasRecording = true;
        isRecording = true;

        if (RecordingStarted != null)
            RecordingStarted();

        SetChanged();
    }

    /// <summary>
    /// Pausing is ignored, so isPaused is always false here.
    /// </summary>
    void VideoSharing.IVideoSharer.PauseRecording()
    {
    }

    /// <summary>
    /// hasRecording stays true after stopping, so the clip can still be shared.
    /// </summary>
    void VideoSharing.IVideoSharer.StopRecording()
    {
        isRecording = false;

        if (RecordingStopped != null)
            RecordingStopped();

        SetChanged();
    }

    void VideoSharing.IVideoSharer.ShowSharingInterface()
    {
        isSharingInterfaceVisible = true;
        SetChanged();
    }

    void VideoSharing.IVideoSharer.SetMetadata(Dictionary<string, object> data)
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
