/// <summary>
/// States of a level. The Start* states are only the initial state of a scene; LevelStateMachine
/// leaves them once at Start.
/// </summary>
public enum LevelState
{
	StartBuild,
	StartDrive,
	StartReplay,
	Build,
	Drive,
	Simulate,
	Replay,
	LevelFinish,
	LevelFinishReplay
}
