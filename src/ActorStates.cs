/// <summary>
/// Character states.
/// </summary>
public enum ActorStates {
	idle,
	run,
	jump,
	fall,
	wall,
	bow,
	roll,
	climb
}
