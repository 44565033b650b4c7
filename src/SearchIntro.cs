/// <summary>
/// Ends the intro state as soon as the base setup runs, so the minigame moves on without waiting.
/// </summary>
public class SearchIntro : MinigameIntroState
{
	#region Methods

	public override void OnBegin()
	{
		base.OnBegin();
		m_IsDone = true;
	}

	#endregion Methods
}
