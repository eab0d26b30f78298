// VolumeSlider.cs, MusicVolumeSlider.cs, EffectVolumeSlider.cs and CheatingObserver.cs write
// PlayerPreferences.Float/Bool with only "using TordeRel;", which does not bring nested namespaces
// into scope. This alias makes the name resolve in every file.
global using PlayerPreferences = TordeRel.PlayerPreferences;
