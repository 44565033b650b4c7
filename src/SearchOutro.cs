/// <summary>
/// Plays the all-civilians-rescued voice lines after the base outro begins.
/// </summary>
public class SearchOutro : MinigameOutroState
{
	#region Methods

	public override void OnBegin()
	{
		base.OnBegin();

		SingletonComponent<CodyController>.Instance.Play(CodyVOs.ALL_CIVILIANS_RESCUED_VOS, CodyController.eAnimationType.Idle, true, true);
	}

	#endregion Methods
}
