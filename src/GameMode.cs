/// <summary>
/// Race rules a game can run; the example accepts only the first three.
/// </summary>
public enum GameMode
{
	NormalRace,
	Elimination,
	TimeAttack,
	Checkpoints,
	BeatThemAll
}
