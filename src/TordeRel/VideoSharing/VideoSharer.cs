/*
 * Forwards every IVideoSharer member to a sharer that a VideoSharerSelector on the same object
 * picks each time this component is enabled. The inner sharer's events and change notices are
 * re-raised from this facade, followed by SetChanged. Observers therefore watch one stable object
 * whatever sharer is behind it. On disable, the handlers are removed and the reference dropped.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TordeRel.VideoSharing
{
    public class VideoSharer : InitializationBehaviour, IVideoSharer
    {
        public event System.Action<bool> RecordingEnabled;
        public event System.Action RecordingStarted;
        public event System.Action RecordingStopped;
        public event System.Action UploadCompleted;

        IVideoSharer videoSharer;

        bool IVideoSharer.isRecordingEnabled          { get { return videoSharer.isRecordingEnabled; } }
        bool IVideoSharer.isSupportedPlatform         { get { return videoSharer.isSupportedPlatform; } }
        bool IVideoSharer.hasRecording                { get { return videoSharer.hasRecording; } }
        bool IVideoSharer.isRecording                 { get { return videoSharer.isRecording; } }

        bool IVideoSharer.isPaused                    { get { return videoSharer.isPaused; } }
        bool IVideoSharer.isStopped                   { get { return videoSharer.isStopped; } }


        void IVideoSharer.StartRecording()        { videoSharer.StartRecording(); }
        void IVideoSharer.PauseRecording()        { videoSharer.PauseRecording(); }
        void IVideoSharer.StopRecording()         { videoSharer.StopRecording(); }
        void IVideoSharer.ShowSharingInterface()  { videoSharer.ShowSharingInterface(); }

        void IVideoSharer.SetMetadata(Dictionary<string, object> data)
        {
            videoSharer.SetMetadata(data);
        }


        protected override void OnEnableEx()
        {
            // A VideoSharerSelector must sit on the same GameObject. The sharer is chosen again on
            // every enable, so a different one can be picked after re-enabling.
            videoSharer = GetComponent<VideoSharerSelector>().GetVideoSharer();
            videoSharer.Changed += OnVideoSharerChanged;
            videoSharer.RecordingEnabled += OnRecordingEnabled;
            videoSharer.RecordingStarted += OnRecordingStarted;
            videoSharer.RecordingStopped += OnRecordingStopped;
            videoSharer.UploadCompleted += OnUploadCompleted;
        }

        protected override void OnDisableEx()
        {
            videoSharer.Changed -= OnVideoSharerChanged;
            videoSharer.RecordingEnabled -= OnRecordingEnabled;
            videoSharer.RecordingStarted -= OnRecordingStarted;
            videoSharer.RecordingStopped -= OnRecordingStopped;
            videoSharer.UploadCompleted -= OnUploadCompleted;
            // Cleared so OnLevelWasLoaded does nothing while this component is disabled.
            videoSharer = null;
        }


        /// <summary>
        /// A change of the inner sharer is reported as a change of this facade.
        /// </summary>
        void OnVideoSharerChanged(IDependencyObject dependencyObject)
        {
            SetChanged();
        }

        /// <summary>
        /// Every relay raises the matching event before SetChanged, so event listeners run before
        /// change observers.
        /// </summary>
        void OnRecordingEnabled(bool isEnabled)
        {
            if (RecordingEnabled != null)
                RecordingEnabled(isEnabled);
            SetChanged();
        }

        void OnRecordingStarted()
        {
            if (RecordingStarted != null)
                RecordingStarted();
            SetChanged();
        }

        void OnRecordingStopped()
        {
            if (RecordingStopped != null)
                RecordingStopped();
            SetChanged();
        }

        void OnUploadCompleted()
        {
            if (UploadCompleted != null)
                UploadCompleted();
            SetChanged();
        }


        /// <summary>
        /// Any running recording is stopped when a scene loads, so a clip never spans levels; while
        /// disabled this facade holds no sharer to stop.
        /// </summary>
        void OnLevelWasLoaded(int level)
        {
            if (videoSharer != null)
                videoSharer.StopRecording();
        }
    }
}
