/*
 * Puts the Everyplay plugin's static API behind IVideoSharer. While enabled, it subscribes to
 * Everyplay's callbacks and turns them into its own events, updating the Stopped, Recording or
 * Paused state and calling SetChanged. Start and stop requests go to Everyplay, and for a new
 * recording or a stop the state changes only when the callback arrives. Pause and resume requests
 * change the state at once.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TordeRel.VideoSharing
{
    /// <summary>
    /// Sharer backed by the Everyplay plugin. hasRecording and the events change only in
    /// Everyplay's callbacks; the state also changes on pause and resume requests, which have none.
    /// </summary>
    public class EveryplayVideoSharer : InitializationBehaviour, IVideoSharer
    {
        public event System.Action<bool> RecordingEnabled;
        public event System.Action RecordingStarted;
        public event System.Action RecordingStopped;
        public event System.Action UploadCompleted;


        /// <summary>
        /// Set from Everyplay.IsRecordingSupported on enable, then overwritten by each
        /// ReadyForRecording callback.
        /// </summary>
        private bool isRecordingEnabled;
        bool IVideoSharer.isRecordingEnabled
        {
            get { return isRecordingEnabled; }
        }

        bool IVideoSharer.isSupportedPlatform
        {
            // The blacklist is scanned once and the result cached; every call asks Everyplay again.
            get
            {
                if (didCheckBlacklist)
                    return !isBlacklisted && Everyplay.IsSupported() && Everyplay.IsRecordingSupported();
                else
                    didCheckBlacklist = true;

                string deviceModel = SystemInfo.deviceModel;

                foreach (var blacklistedDevice in blacklistedDevices)
                {
                    // Empty entries are skipped because every model starts with an empty prefix,
                    // which would blacklist any device.
                    if (string.IsNullOrEmpty(blacklistedDevice))
                        continue;
                    // Prefix match: for example, the entry ABC blacklists the models ABC and
                    // ABC-123.
                    if (deviceModel.StartsWithFast(blacklistedDevice))
                    {
                        Debug.Log("Device model " + deviceModel.Quoted() + " matches explicit blacklist prefix " + blacklistedDevice.Quoted() + ". Forcing deactivation of Everyplay!");
                        isBlacklisted = true;
                        return false;
                    }
                }

                if (!Everyplay.IsSupported() || !Everyplay.IsRecordingSupported())
                    return false;
                return true;
            }
        }

        private bool hasRecording;
        bool IVideoSharer.hasRecording
        {
            get { return hasRecording; }
        }

        private State state;
        bool IVideoSharer.isRecording
        {
            get { return state == State.Recording; }
        }
        bool IVideoSharer.isPaused
        {
            get { return state == State.Paused; }
        }
        bool IVideoSharer.isStopped
        {
            get { return state == State.Stopped; }
        }

        private enum State
        {
            Stopped,
            Recording,
            Paused
        }

        /// <summary>
        /// Does nothing while already recording; a new recording becomes Recording when Everyplay's
        /// RecordingStarted fires, a resumed one right away.
        /// </summary>
        void IVideoSharer.StartRecording()
        {
            // From Stopped, the state stays Stopped until OnRecordingStarted runs, so a second
            // call before that callback asks Everyplay to start again.
            if (state == State.Stopped)
            {
                Everyplay.StartRecording();
            }
            else if (state == State.Paused)
            {
                Everyplay.ResumeRecording();
                state = State.Recording;
            }
        }

        /// <summary>
        /// A recording is set to Paused right away, since no pause callback is handled here.
        /// </summary>
        void IVideoSharer.PauseRecording()
        {
            // The pause request is passed on in every state, but only Recording moves to Paused;
            // from Stopped the state stays Stopped.
            if (state == State.Recording)
                state = State.Paused;
            Everyplay.PauseRecording();
        }

        void IVideoSharer.StopRecording()
        {
            // The state becomes Stopped only in OnRecordingStopped, when Everyplay reports the
            // stop.
            Everyplay.StopRecording();
        }

        void IVideoSharer.ShowSharingInterface()
        {
            // A running or paused recording is stopped before the modal opens; state turns Stopped
            // only when Everyplay's stop callback arrives.
            if (state == State.Recording || state == State.Paused)
            {
                Everyplay.StopRecording();
            }

            Everyplay.ShowSharingModal();
        }

        void IVideoSharer.SetMetadata(Dictionary<string, object> data)
        {
            Everyplay.SetMetadata(data);
        }


        protected override void OnEnableEx()
        {
            base.OnEnableEx();

            Everyplay.SetDisableSingleCoreDevices(false);
            // Each handler added here is removed in OnDisableEx, so a disabled instance receives
            // no Everyplay callbacks.
            Everyplay.ReadyForRecording += OnReadyForRecordingFired;
            Everyplay.RecordingStarted += OnRecordingStarted;
            Everyplay.RecordingStopped += OnRecordingStopped;
            Everyplay.UploadDidStart += OnUploadStarted;
            Everyplay.UploadDidComplete += OnUploadCompleted;

            // This value is kept until ReadyForRecording reports whether recording is enabled.
            isRecordingEnabled = Everyplay.IsRecordingSupported();
            Debug.Log("Everyplay" +
                        "\n  IsSupported: " + Everyplay.IsSupported() +
                        "\n  IsRecordingSupported: " + Everyplay.IsRecordingSupported());
        }

        protected override void OnDisableEx()
        {
            base.OnDisableEx();

            Everyplay.ReadyForRecording -= OnReadyForRecordingFired;
            Everyplay.RecordingStarted -= OnRecordingStarted;
            Everyplay.RecordingStopped -= OnRecordingStopped;
            Everyplay.UploadDidStart -= OnUploadStarted;
            Everyplay.UploadDidComplete -= OnUploadCompleted;
        }


        [Tooltip("The SystemInfo.deviceModel (or a prefix of the SystemInfo.deviceModel) of devices that will have isSupportedPlatform forced to false")]
        [SerializeField]
        string[] blacklistedDevices = new string[0];
        bool didCheckBlacklist;
        bool isBlacklisted;

        void OnReadyForRecordingFired(bool isEnabled)
        {
            isRecordingEnabled = isEnabled;
            if (RecordingEnabled != null)
                RecordingEnabled(isEnabled);

            SetChanged();
        }

        void OnRecordingStarted()
        {
            hasRecording = true;
            state = State.Recording;

            if (RecordingStarted != null)
                RecordingStarted();

            SetChanged();
        }

        void OnRecordingStopped()
        {
            state = State.Stopped;

            if (RecordingStopped != null)
                RecordingStopped();

            SetChanged();
        }

        void OnUploadStarted(int videoId)
        {
            // hasRecording turns false as soon as an upload begins, not when it completes.
            hasRecording = false;
            SetChanged();
        }

        void OnUploadCompleted(int videoId)
        {
            // The Everyplay video id is dropped; listeners learn only that an upload finished.
            if (UploadCompleted != null)
                UploadCompleted();

            SetChanged();
        }
    }
}
