/*
 * When the scene closes, sends the base event first, then reports the disaster map closing with
 * its elapsed duration.
 */
using RescueBots.BI;

/// <summary>
/// Disaster map telemetry.
/// </summary>
public class DisasterMapTelemetry : SceneTelemetry
{
	public DisasterMapTelemetry(View view) : base(view)
	{
		
	}

    protected override void SendEvent()
    {
        base.SendEvent();
        Telemetry.CloseDisasterMap(GetDuration());
    }
}
