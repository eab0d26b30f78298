/*
 * Base for savegame browsers. It lists savegames across every level in Levels through the
 * subclass's per-level GetSavegames. It marks itself changed whenever a level raises Changed or
 * the Levels or Localizer service changes. After a load or a back action it sets the configured
 * layer to a configured state. Subclasses decide where selection is kept, how loading works and
 * which header and empty-list texts are shown.
 */
using TordeRel;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class SavegameBrowser : InitializationBehaviour
{
    private LayerManager layerManager;
    protected Levels levels;
    protected Localizer localizer;

    [SerializeField, Tooltip("Name of the layer to set the state in.")]
    private string layer = "Screens";

    /// <summary>
    /// Public so that SetSavegameBrowserStateAfterBackButton can replace it at run time; empty by
    /// default.
    /// </summary>
    [SerializeField, Tooltip("Name of the state to set on back button click.")]
    public string stateAfterBackButton = string.Empty;

    /// <summary>
    /// Replaced at run time by SetSavegameBrowserStateAfterLoadButton.
    /// </summary>
    [SerializeField, Tooltip("Name of the state to set on load button click.")]
    public string stateAfterLoadButton = string.Empty;

    protected override IEnumerable AwakeEx()
    {
        yield return InitializationBehaviour.WaitAll(
            base.AwakeEx(),
            GetService(out levels),
            GetService(out layerManager),
            GetService(out localizer));
    }

    protected override void OnEnableEx()
    {
        base.OnEnableEx();

        // These subscriptions are paired with the unsubscriptions in OnDisableEx, over the same
        // levels list.
        foreach (var level in levels.levels)
        {
            level.Changed += OnLevelChanged;
        }
    }

    protected override void OnDisableEx()
    {
        // levels is still null if the object is disabled before initialization has assigned it.
        if (levels != null)
        {
            foreach (var level in levels.levels)
            {
                level.Changed -= OnLevelChanged;
            }
        }

        base.OnDisableEx();
    }

    private void OnLevelChanged(IDependencyObject level)
    {
        SetChanged();
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();

        if (HasChanged(levels, localizer))
        {
            SetChanged();
        }
    }

    public void Load(ISavegame savegame)
    {
        LoadSavegame(savegame);

        layerManager.Set(layer, stateAfterLoadButton);
    }

    public void Exit()
    {
        layerManager.Set(layer, stateAfterBackButton);
    }

    /// <summary>
    /// Lazily flattens the savegames level by level, in the order of levels.levels.
    /// </summary>
    public IEnumerable<ISavegame> GetSavegames()
    {
        foreach (var level in levels.levels)
        {
            foreach (var savegame in GetSavegames(level))
            {
                yield return savegame;
            }
        }
    }

    public abstract void SelectSavegame(ISavegame savegame);
    protected abstract void LoadSavegame(ISavegame savegame);
    public abstract bool IsSelected(ISavegame savegame);
    public abstract string GetHeader();
    public abstract string GetNoSavegamesAvailableMessage();
    protected abstract IEnumerable<ISavegame> GetSavegames(Level level);
}
