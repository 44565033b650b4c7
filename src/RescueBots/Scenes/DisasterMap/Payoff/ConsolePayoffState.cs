/*
 * eConsolePayoffStateId is a string-backed type-safe enum naming payoff console states, with
 * implicit conversions to and from string. ConsolePayoffState is the base for those states:
 * AssignContext casts the context to ConsolePayoffContext and copies the serialized state id and
 * next-state id into the State base. GetNextStateId returns that stored next id, so the order of
 * states is set in the inspector.
 */
using UnityEngine;

public class eConsolePayoffStateId : TypeSafeEnum
{
	public static readonly eConsolePayoffStateId MISSIONAPPEARS_STATE = new eConsolePayoffStateId();
	public static readonly eConsolePayoffStateId PARTICLEBURST_STATE = new eConsolePayoffStateId();
	public static readonly eConsolePayoffStateId UPDATEPROGRESS_STATE = new eConsolePayoffStateId();
	public static readonly eConsolePayoffStateId BOSSMARKER_STATE = new eConsolePayoffStateId();
	public static readonly eConsolePayoffStateId NONE = new eConsolePayoffStateId();

	public eConsolePayoffStateId()
	{
	}

	public static implicit operator eConsolePayoffStateId(string value)
	{
		return CastedImplicitOperator<eConsolePayoffStateId>(value);
	}

	public static implicit operator string(eConsolePayoffStateId typeSafeEnum)
	{
		return typeSafeEnum.Value;
	}
}

namespace RescueBots.Scenes.DisasterMap.Payoff
{
	public class ConsolePayoffState : State
	{
		[SerializeField, TypeSafeEnum(typeof(eConsolePayoffStateId))]
		private string m_ConsolePayoffStateId;
		protected ConsolePayoffContext m_ConsolePayoffContext;
		[SerializeField, TypeSafeEnum(typeof(eConsolePayoffStateId))]
		private string m_NextConsolePayoffStateId = eConsolePayoffStateId.NONE;

		public override void AssignContext(Context context)
		{
			base.AssignContext(context);
			// The cast throws InvalidCastException unless the assigned context is a
			// ConsolePayoffContext.
			m_ConsolePayoffContext = ((ConsolePayoffContext)context);
			StateId = m_ConsolePayoffStateId;
			NextStateID = m_NextConsolePayoffStateId;
		}

		public override string GetNextStateId()
		{
			return NextStateID;
		}
	}
}
