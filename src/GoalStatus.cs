/// <summary>
/// The values of Goal.GetGoalStatus(): 0 while the level is undecided.
/// </summary>
public static class GoalStatus {
	public const int NONE = 0;
}
