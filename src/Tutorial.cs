/*
 * Runs scripted, per-scene tutorials built from configuration rows. At wake-up it groups the rows
 * into contexts keyed by a label that matches a scene name, subscribes to gameplay notifications
 * and, if the current scene has an unfinished tutorial, starts a coroutine that walks that
 * context's steps. Gameplay handlers call FireTutorialEvent with fixed event names, and that call
 * only has an effect by removing a matching name from eventWaits. The coroutine polls that list
 * each frame to learn when a step's trigger or finish event has happened. Steps open windows
 * through the layer manager, toggle input permissions and place a highlight that TutorialHighlight
 * passes on to its view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TordeRel;
using UnityEngine;

public class Tutorial : InitializationBehaviour
{
    /// <summary>
    /// Event name sent by the Fire Debug Event context-menu command.
    /// </summary>
    public string debugEvent = string.Empty;
    /// <summary>
    /// Must be true for StartTutorial to start anything; the player's tutorial option and the
    /// profile's finished state are checked as well.
    /// </summary>
    public bool tutorialEnabled;
    private LayerManager layerManager;

    private LevelStateMachine ingame;
    private JointMover jointMover;
    private BridgeController bridgeController;
    private BridgeBuilder bridgeBuilder;
    private LevelLoader levelLoader;
    private Options options;
    private Levels levels;
    private Scoring scoring;
    private Bridges bridges;
    private BridgeLinkToggler bridgeLinkToggler;
    private Profile profile;
    private StuntsInput stuntsInput;
    private TutorialHighlight tutorialHighlight;
    private Configuration configuration;

    /// <summary>
    /// Screen elements a step can highlight, by name; RegisterHighlight keeps the first element
    /// registered under a name.
    /// </summary>
    private Dictionary<string, TutorialHighlightable> registeredHighlightables;
    /// <summary>
    /// Steps grouped per context, keyed by the label of the context's first row, which
    /// StartTutorial compares with the loaded scene name.
    /// </summary>
    private Dictionary<string, TutorialContext> tutorialContexts;
    private List<TutorialAction> currentTutorialActions;
    /// <summary>
    /// Event names still awaited. A wait ends when FireTutorialEvent or ForwardTutorial removes its
    /// name, and events nobody waits for are dropped rather than queued.
    /// </summary>
    private List<string> eventWaits;
    private int tutorialIndex;

    /// <summary>
    /// Label chosen by the fork that finished the last step; WaitForTutorialEvents sets it, and
    /// TutorialCoroutine reads and clears it.
    /// </summary>
    private string gotoLabel = string.Empty;

    private bool debugTutorial;

    public event Action<bool> HintsVisibilityChanged;

    /// <summary>
    /// Changed by the ShowHints and HideHints actions, which also raise HintsVisibilityChanged;
    /// ResetTutorial clears it without raising the event.
    /// </summary>
    public bool showHints { get; private set; }
    /// <summary>
    /// Keeps the last non-empty key, so steps without a key keep the previous one.
    /// </summary>
    public string currentTutorialLocalizationKey { get; private set; }
    /// <summary>
    /// Set once StartTutorial has tried to put the default construction in place, whether or not
    /// deserializing it succeeded.
    /// </summary>
    public bool loadedBridgeSavegame { get; private set; }

    protected override IEnumerable AwakeEx()
    {
        // Every service must be resolved before anything below uses it; Rating is only waited for,
        // not kept.
        yield return WaitAll(
            base.AwakeEx(),
            GetService(out this.layerManager),
            GetService(out this.tutorialHighlight),
            GetService(out this.configuration),
            GetService(out this.ingame),
            GetService(out this.jointMover),
            GetService(out this.bridgeController),
            GetService(out this.levelLoader),
            GetService(out this.bridgeBuilder),
            GetService(out this.options),
            GetService(out this.scoring),
            GetService(out this.levels),
            GetService(out this.bridgeLinkToggler),
            GetService(out this.profile),
            GetService(out this.stuntsInput),
            WaitForService<Rating>());

        this.bridges = FindObjectOfType<Bridges>();
        this.eventWaits = new List<string>();
        this.registeredHighlightables = new Dictionary<string, TutorialHighlightable>();
        this.tutorialContexts = new Dictionary<string, TutorialContext>();

        // Contexts must be read before StartTutorial looks up the scene, and the collections above
        // must exist before any handler subscribed below can fire an event.
        ReadTutorials();
        DisableHighlight();
        this.jointMover.JointSelected += OnJointSelected;
        this.jointMover.JointMoved += OnJointMoved;
        this.bridgeController.BridgeElementDeletedByUser += this.OnBridgeElementDeleted;
        this.bridgeBuilder.MaterialSelected += OnMaterialSelected;
        this.bridgeBuilder.BridgeLinkAdded += this.OnBridgeLinkAdded;
        this.bridgeLinkToggler.TrackToggled += this.OnTrackToggled;
        this.scoring.LevelSuccessfullyFinished += OnLevelSuccessfullyFinished;
        StartTutorial();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        // Level state changes become tutorial events; Replay and LevelFinishReplay both map to the
        // same event.
        if (HasChanged(this.ingame))
        {
            if (this.ingame.state == LevelState.Drive)
            {
                FireTutorialEvent("ChangedToDriveMode");
            }

            if (this.ingame.state == LevelState.Replay || this.ingame.state == LevelState.LevelFinishReplay)
            {
                FireTutorialEvent("ChangedToReplayMode");
            }

            if (this.ingame.state == LevelState.LevelFinish)
            {
                FireTutorialEvent("LevelFinished");
            }
        }
    }

    private void OnJointSelected(JointMovement jointMovement)
    {
        FireTutorialEvent("JointSelected");
    }

    private void OnBridgeElementDeleted()
    {
        FireTutorialEvent("BridgeElementDeleted");

        // A deletion that leaves no links fires both events, BridgeElementDeleted first.
        if (this.bridgeController.GetTotalLinkCount() == 0)
        {
            FireTutorialEvent("AllBridgeElementsDeleted");
        }
    }

    private void OnJointMoved(JointMovement jointMovement)
    {
        FireTutorialEvent("JointMoved");
    }

    private void OnMaterialSelected(BridgeLinkType type)
    {
        // Only the cable material produces an event.
        if (type == BridgeLinkType.Cable)
        {
          FireTutorialEvent("CableSelected");
        }
    }

    private void OnBridgeLinkAdded()
    {
      FireTutorialEvent("BridgeLinkAdded");
    }

    private void OnTrackToggled()
    {
        FireTutorialEvent("TrackToggled");
    }

    /// <summary>
    /// Rows form one flat list. Between contexts, a row with a non-empty label other than End opens
    /// a new context under that label and becomes its first step. Every following row, including
    /// the closing End row, is added to that context, and the End row puts the reader back between
    /// contexts. Rows between contexts with an empty or End label are skipped. A label that opens
    /// two contexts makes Dictionary.Add throw.
    /// </summary>
    private void ReadTutorials()
    {
        List<TutorialStepConfiguration> configurationRows = this.configuration.tutorialStepConfigurations;
        bool isBetweenContexts = true;
        TutorialContext lastContext = null;

        Debug.Log("Reading tutorials...");
        
        foreach (TutorialStepConfiguration configurationRow in configurationRows)
        {
            if (isBetweenContexts)
            {
                if (isBetweenContexts && configurationRow.label != string.Empty &&
                    configurationRow.label != "End")
                {
                    // First tutorial step of context found.
                    if (!profile.HasTutorialState(configurationRow.label))
                    {
                        this.profile.SetTutorialState(configurationRow.label, false);
                    }

                    lastContext = new TutorialContext();
                    this.tutorialContexts.Add(configurationRow.label, lastContext);
                    AddStepToContext(configurationRow, lastContext);
                    isBetweenContexts = false;
                }
            }
            else
            {
                // Add step to context.
                if (lastContext != null)
                {
                    AddStepToContext(configurationRow, lastContext);
                }

                if (configurationRow.label == "End")
                {
                    isBetweenContexts = true;
                }
            }
        }
    }

    /// <summary>
    /// Turns one row into a step and appends it to the context; the warnings only log suspicious
    /// rows, and the step is added either way. finishEvents is read in one of three ways. For
    /// OkWindow and OkOverlay the whole text is a goto label taken when TutorialOk arrives. A
    /// WaitForSeconds entry becomes a timer. Anything else is parsed as a comma list of forks.
    /// </summary>
    private void AddStepToContext(TutorialStepConfiguration config, TutorialContext group)
    {
        List<TutorialFork> tutorialForks = new List<TutorialFork>();

        if (config.action == "Overlay" && config.finishEvents == string.Empty)
        {
            Debug.LogWarning("Overlay with message \"" + config.message + "\" has no finish event");
        }

        if (config.action == "OkWindow")
        {
            if (config.highlight != string.Empty)
            {
                Debug.LogWarning("OkWindow with message \"" + config.message + "\" has a highlight");
            }

            if (config.finishEvents.Contains(":"))
            {
                Debug.LogWarning("OkWindow with message \"" + config.message + "\" has forks");
            }
        }

        if (config.action == "OkOverlay" && config.finishEvents.Contains(":"))
        {
            Debug.LogWarning("OkOverlay with message \"" + config.message + "\" has forks");
        }

        if (config.action == "BlockInput" && !config.finishEvents.Contains("WaitForSeconds:"))
        {
            Debug.LogWarning("BlockInput has no WaitForSeconds");
        }

        // For example, an OkWindow row with finishEvents "Retry" yields one fork that jumps to the
        // step labelled Retry once TutorialOk is fired.
        if (config.action == "OkWindow" && config.finishEvents != string.Empty)
        {
            tutorialForks.Add(new TutorialFork { finishEvent = "TutorialOk", gotoLabel = config.finishEvents });
        }
        else if (config.action == "OkOverlay" && config.finishEvents != string.Empty)
        {
            tutorialForks.Add(new TutorialFork { finishEvent = "TutorialOk", gotoLabel = config.finishEvents });
        }
        else if (config.finishEvents.Contains("WaitForSeconds:"))
        {
            // For example, "WaitForSeconds:2.5" gives a single timer fork of 2.5 seconds.
            // float.Parse reads the point whatever the system's culture, and throws if the number is malformed.
            string[] waitForSecondsTokens = config.finishEvents.Split(':');
            tutorialForks.Add(new TutorialFork { finishEvent = "WaitForSeconds", waitForSeconds = float.Parse(waitForSecondsTokens[1], System.Globalization.CultureInfo.InvariantCulture) });
        }
        else
        {
            ParseFinishEvents(config.finishEvents, ref tutorialForks);
        }

        TutorialAction tutorialAction = new TutorialAction
        {
            label = config.label,
            action = config.action,
            localizationKey = config.localizationKey,
            triggerEvent = config.triggerEvent,
            finishTutorialForks = tutorialForks,
            highlight = config.highlight
        };

        group.tutorialActions.Add(tutorialAction);
    }

  /// <summary>
  /// Each comma-separated entry is Event or Event:Label; for example "JointMoved:Done,
  /// TrackToggled" becomes a fork from JointMoved to Done and a TrackToggled fork with no label.
  /// Spaces are removed first, so events and labels cannot contain them.
  /// </summary>
  private void ParseFinishEvents(string finishEvents, ref List<TutorialFork> tutorialForks)
  {
    finishEvents = finishEvents.Replace(" ", string.Empty);

    if (finishEvents == string.Empty)
    {
      return;
    }

    string[] forks = finishEvents.Split(',');

    foreach (string fork in forks)
    {
      TutorialFork tutorialFork = new TutorialFork();
      string[] tokens = fork.Split(':');
      tutorialFork.finishEvent = tokens[0];

      if (tokens.Length > 1)
      {
        tutorialFork.gotoLabel = tokens[1];
      }
      else
      {
        tutorialFork.gotoLabel = string.Empty;
      }

      tutorialForks.Add(tutorialFork);
    }
  }

  /// <summary>
  /// Clears any running tutorial first. It then starts one only if tutorials are enabled on this
  /// component and in the options, no level load intention is pending, the scene has a context and
  /// the profile has not marked it finished.
  /// </summary>
  private void StartTutorial()
    {
        ResetTutorial();

        if (this.tutorialEnabled && this.levelLoader != null && this.levelLoader.levelLoadIntention == null)
        {
            Debug.Log("Scene loaded, checking for tutorials...");
            string currentLevel = Application.loadedLevelName;

            if (!options.isTutorialEnabled.value)
            {
                Debug.Log("Tutorial disabled");
                return;
            }

            if (this.tutorialContexts.ContainsKey(currentLevel))
            {
                if (this.profile.IsTutorialFinished(currentLevel))
                {
                    Debug.Log("Tutorial for " + currentLevel + " found, tutorial already finished.");
                    return;
                }

                Debug.Log("Tutorial for " + currentLevel + " found, starting tutorial...");
                LevelConfiguration levelConfiguration =
                    this.levels.levels.Where(x => x.configuration.scene == currentLevel).FirstOrDefault()
                        .configuration;

                // When the level asks for it, the construction is replaced by the bridge named
                // Default before the first step runs.
                if (levelConfiguration.resetTutorialWhenUnfinished)
                {
                    Debug.Log(currentLevel + " hasn't been finished, loading default construction for tutorial...");
                    // Clear bridge and apply default construction.
                    byte[] bridgeData = null;
                    Bridges.Bridge defaultBridge = this.bridges.bridges.FirstOrDefault(b => ( b.name == "Default" ));

                    if (defaultBridge != null)
                    {
                        bridgeData = defaultBridge.bytes;
                    }

                    BridgeSaveData tutorialBridge;

                    // The construction is only replaced when deserialization reports success; with
                    // no Default bridge, null data is passed in.
                    if (BridgeSerializer.DeserializeBridge(bridgeData, out tutorialBridge))
                    {
                        this.bridgeController.SetBridgeFromSaveData(tutorialBridge);
                    }

                    this.loadedBridgeSavegame = true;
                }

                // Steps are copied so the running tutorial works on its own list.
                this.currentTutorialActions = new List<TutorialAction>(this.tutorialContexts[currentLevel].tutorialActions);
                StartCoroutine(TutorialCoroutine());
            }
        }
    }

    /// <summary>
    /// Marks the scene's tutorial finished in the profile, which StartTutorial checks through
    /// IsTutorialFinished; the step index is not consulted.
    /// </summary>
    private void OnLevelSuccessfullyFinished()
    {
        string currentLevel = Application.loadedLevelName;

        if (this.tutorialContexts.ContainsKey(currentLevel) && !this.profile.IsTutorialFinished(currentLevel))
        {
            this.profile.SetTutorialState(currentLevel, true);
            Debug.Log(currentLevel + " finished, tutorial done.");
        }
    }

    private void ResetTutorial()
    {
        // Stops every coroutine on this component, including a running TutorialCoroutine and its
        // waits.
        StopAllCoroutines();
        DisableHighlight();
        this.eventWaits.Clear();
        this.showHints = false;
    }

    /// <summary>
    /// Each iteration handles one step: it waits for the trigger event, runs the action and
    /// highlight, waits for a finish fork, then picks the next index from the fork's label or the
    /// next position.
    /// </summary>
    private IEnumerable TutorialCoroutine()
    {
        // Waits until the Windows layer holds the empty value that the Close action also sets.
        while (!this.layerManager.IsSet("Windows", string.Empty))
        {
            yield return null;
        }

        this.tutorialIndex = 0;

        while (this.tutorialIndex < this.currentTutorialActions.Count)
        {
            TutorialAction tutorialAction = this.currentTutorialActions[this.tutorialIndex];

            if (!string.IsNullOrEmpty(tutorialAction.localizationKey))
            {
                this.currentTutorialLocalizationKey = tutorialAction.localizationKey;
            }

            if (tutorialAction.triggerEvent != string.Empty)
            {
                yield return WaitForTutorialEvent(tutorialAction.triggerEvent);
            }

            ExecuteTutorialAction(tutorialAction.action);

            if (tutorialAction.highlight != string.Empty)
            {
                // Only OkOverlay steps make the highlight block input.
                Highlight(tutorialAction.highlight, tutorialAction.action == "OkOverlay");
            }

            SetChanged();

            // Wait for tutorial forks.
            if (tutorialAction.action == "OkWindow" && tutorialAction.finishTutorialForks.Count == 0)
            {
                yield return WaitForTutorialEvent("TutorialOk");
            }
            else if (tutorialAction.action == "OkOverlay" && tutorialAction.finishTutorialForks.Count == 0)
            {
                yield return WaitForTutorialEvent("TutorialOk");
            }
            else if (tutorialAction.action == "HideHints" || tutorialAction.action == "ShowHints" ||
                     tutorialAction.action == "DisableBuilding" || tutorialAction.action == "EnableBuilding" ||
                     tutorialAction.action == "DisableElementDeletion" || tutorialAction.action == "DisableTrackToggle" ||
                     tutorialAction.action == "DisableConstructionClearing")
            {
                // No real overlay
            }
            else
            {
                yield return WaitForTutorialEvents(tutorialAction.finishTutorialForks);
            }

            // A label jump searches from the first step and takes the first match. For example,
            // with steps A, B, C, index 2 and label B, the index becomes 1. A missing label, or
            // one that names the current step itself, leaves the index unchanged, so the check
            // below moves on by one.
            if (this.gotoLabel != string.Empty)
            {
                int currentIndex = this.tutorialIndex;
                // Find label.
                for (int i = 0; i < this.currentTutorialActions.Count; i++)
                {
                    if (this.currentTutorialActions[i].label == this.gotoLabel)
                    {
                        this.tutorialIndex = i;
                        break;
                    }
                }

                // Label not found, go to next step.
                if (this.tutorialIndex == currentIndex)
                {
                    this.tutorialIndex++;
                }
            }
            else
            {
                this.tutorialIndex++;
            }

            // Cleared so a stale label cannot redirect the next step.
            this.gotoLabel = string.Empty;

            TutorialAction nextTutorialAction = null;

            if (tutorialIndex < this.currentTutorialActions.Count)
            {
                nextTutorialAction = this.currentTutorialActions[this.tutorialIndex];
            }

            // The window stays open only when the next step has no trigger and repeats the same
            // action, so consecutive steps of one kind reuse it.
            if (nextTutorialAction == null ||
                (nextTutorialAction != null &&
                 (nextTutorialAction.triggerEvent != string.Empty || nextTutorialAction.action != tutorialAction.action)))
            {
                ExecuteTutorialAction("Close");
            }

            // Likewise, the highlight is kept only when the next step has no trigger and brings
            // its own highlight to replace it.
            if (nextTutorialAction == null ||
                (nextTutorialAction != null &&
                 (nextTutorialAction.triggerEvent != string.Empty || nextTutorialAction.highlight == string.Empty)))
            {
                DisableHighlight();
            }

            // Leftover names from forks that did not finish are removed; otherwise a later wait
            // for the same name would need that event fired once more.
            this.eventWaits.Clear();
        }

        Debug.Log("End of " + Application.loadedLevelName +" tutorial reached.");
    }

    /// <summary>
    /// Applies one action name. The permission actions set flags on stuntsInput, the window actions
    /// choose what the Windows layer shows, and a name matching none of them does nothing.
    /// </summary>
    private void ExecuteTutorialAction(string action)
    {
        if (this.debugTutorial)
        {
            Debug.Log("Executing " + action);
        }

        if (action == "HideHints")
        {
            this.showHints = false;

            if (this.HintsVisibilityChanged != null)
            {
                this.HintsVisibilityChanged(false);
            }
        }

        if (action == "ShowHints")
        {
            this.showHints = true;

            if (this.HintsVisibilityChanged != null)
            {
                this.HintsVisibilityChanged(true);
            }
        }

        if (action == "DisableBuilding")
        {
            this.stuntsInput.tutorialAllowsBuilding = false;
        }

        if (action == "DisableElementDeletion")
        {
            this.stuntsInput.tutorialAllowsDeletion = false;
        }

        if (action == "EnableBuilding")
        {
            this.stuntsInput.tutorialAllowsBuilding = true;
        }

        if (action == "DisableTrackToggle")
        {
            this.stuntsInput.tutorialAllowsTrackToggle = false;
        }

        if (action == "DisableConstructionClearing")
        {
            this.stuntsInput.tutorialAllowsConstructionClearing = false;
        }

        if (action == "BlockInput")
        {
            this.layerManager.Set("Windows", "TutorialInputBlocker");
        }

        if (action == "OkWindow")
        {
            this.layerManager.Set("Windows", "TutorialOkWindow");
        }
        else if (action == "Overlay")
        {
            this.layerManager.Set("Windows", "TutorialOverlayWindow");
        }
        else if (action == "OkOverlay")
        {
            this.layerManager.Set("Windows", "TutorialOverlayOkWindow");
        }
        else if (action == "Close")
        {
            this.layerManager.Set("Windows", string.Empty);
        }
    }

    /// <summary>
    /// Looks up the named element's screen area and arrow direction and passes them to
    /// TutorialHighlight. The name BlockBackground uses a zero area at the origin and sends false
    /// as the fifth argument, which TutorialHighlight stores as showArrow. An unknown name logs a
    /// warning and leaves the highlight as it was.
    /// </summary>
    private void Highlight(string name, bool blockInput)
    {
        bool blockBackground = true;

        if (name == "BlockBackground")
        {
            blockBackground = false;
        }

        Vector2 center = Vector2.zero;
        Vector2 size = Vector2.zero;
        Vector2 arrowFocusSize = Vector2.zero;
        TutorialHighlight.ArrowDirections arrowDirection = TutorialHighlight.ArrowDirections.Auto;

        if (name != "BlockBackground")
        {
            if (!this.registeredHighlightables.ContainsKey(name))
            {
                Debug.LogWarning("Highlightable element " + name + " not found");
                return;
            }

            TutorialHighlightable tutorialHighlightable = this.registeredHighlightables[name];
            tutorialHighlightable.GetArea(out center, out size, out arrowFocusSize);
            arrowDirection = tutorialHighlightable.GetArrowDirection();
        }

        this.tutorialHighlight.Set(center, size, arrowFocusSize, blockInput, blockBackground, arrowDirection);
    }

    private void DisableHighlight()
    {
        if (this.tutorialHighlight != null)
        {
            this.tutorialHighlight.Disable();
        }
    }

    /// <summary>
    /// Registers the name and yields every frame until FireTutorialEvent or ForwardTutorial removes
    /// it.
    /// </summary>
    private IEnumerable WaitForTutorialEvent(string eventName)
    {
        this.eventWaits.Add(eventName);

        while (this.eventWaits.Contains(eventName))
        {
            yield return null;
        }
    }

    private IEnumerable WaitForTutorialEvents(List<TutorialFork> tutorialEvents)
    {
        // A lone WaitForSeconds fork is a timer. It never touches eventWaits and leaves gotoLabel
        // empty, so the step simply advances.
        if (tutorialEvents.Count == 1 && tutorialEvents[0].finishEvent == "WaitForSeconds")
        {
            float seconds = tutorialEvents[0].waitForSeconds;

            while (seconds > 0)
            {
                // While time runs slower than normal, including a pause at timeScale 0, real frame
                // time is counted, so a 2.5 second wait ends after about 2.5 real seconds. At
                // timeScale 2 the same wait ends after about 1.25.
                if (Time.timeScale < 1.0f)
                {
                    seconds -= Time.unscaledDeltaTime;
                }
                else
                {
                    seconds -= Time.deltaTime;
                }
                
                yield return null;
            }

            yield break;
        }

        this.gotoLabel = string.Empty;

        // Every fork's event is awaited at once; the first one fired ends the wait.
        foreach (TutorialFork tutorialFork in tutorialEvents)
        {
            this.eventWaits.Add(tutorialFork.finishEvent);
        }

        while (true)
        {
            // Forks are checked in list order each frame, so if several events arrive in one
            // frame, or ForwardTutorial clears them all, the earliest fork's label wins.
            foreach (TutorialFork tutorialFork in tutorialEvents)
            {
                if (!this.eventWaits.Contains(tutorialFork.finishEvent))
                {
                    this.gotoLabel = tutorialFork.gotoLabel;
                    yield break;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Removes only one waiting entry for the name. An event with no wait pending is not
    /// remembered, so it must be fired after the step starts waiting for it.
    /// </summary>
    public void FireTutorialEvent(string eventName)
    {
        if (this.debugTutorial)
        {
            Debug.Log(eventName);
        }

        if (this.eventWaits.Contains(eventName))
        {
            this.eventWaits.Remove(eventName);
        }
    }

    /// <summary>
    /// Ends every current wait at once; a step waiting on forks then follows the first fork's
    /// label, while a timer step is unaffected.
    /// </summary>
    [ContextMenu("Next Tutorial Step")]
    public void ForwardTutorial()
    {
        this.eventWaits.Clear();
    }

    /// <summary>
    /// Stops the running tutorial and closes its window without marking it finished in the profile.
    /// </summary>
    [ContextMenu("Skip Tutorial")]
    public void SkipTutorial()
    {
        ResetTutorial();
        ExecuteTutorialAction("Close");
    }

    [ContextMenu("Fire Debug Event")]
    public void FireDebugEvent()
    {
        FireTutorialEvent(this.debugEvent);
    }

    /// <summary>
    /// A second registration under a name already taken is ignored.
    /// </summary>
    public void RegisterHighlight(string name, TutorialHighlightable highlight)
    {
        if (!this.registeredHighlightables.ContainsKey(name))
        {
            this.registeredHighlightables.Add(name, highlight);
        }
    }

    /// <summary>
    /// Removes whatever is registered under the name, without comparing it to the given element.
    /// </summary>
    public void UnregisterHighlight(string name, TutorialHighlightable highlight)
    {
        if (this.registeredHighlightables.ContainsKey(name))
        {
            this.registeredHighlightables.Remove(name);
        }
    }
}
