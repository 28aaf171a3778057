/*
 * Holds one blend range, Min to Max, with a single float output that a blend controller writes a
 * weight into. The setters clamp whichever side is being set so that Min stays no greater than
 * Max. The range is stored in the slot config and restored from it under the keys Min and Max.
 */
namespace SageInternal
{
public class SageFloatBlendEntryNodeSlot : SageBaseNodeSlot 
{
	public SageFloatBlendEntryNodeSlot () : base()
	{
	}

	private static SageFloatBlendEntryNodeSlot Create (SageNodeSlotConfig nodeConfig)
	{
		return new SageFloatBlendEntryNodeSlot();
	}

	public static void Register ()
	{
		SageFactory.RegisterNodeSlotType (SageNodeSlotType.FloatBlendEntry, new SageNodeSlotDefinition (
			new CreateNodeSlotDelegate (Create)));
	}

	public float Min 
	{
		get 
		{
			return m_fMin;
		}
		set 
		{
			// Setting Min above Max clamps it to Max; the Max setter mirrors this from the other
			// side.
			if (m_fMin != value) 
			{
				m_fMin = value;
				if (m_fMin > m_fMax) 
				{
					m_fMin = m_fMax;
				}
			}
		}
	}

	public float Max 
	{
		get 
		{
			return m_fMax;
		}
		set 
		{
			if (m_fMax != value) 
			{
				m_fMax = value;
				if (m_fMax < m_fMin) 
				{
					m_fMax = m_fMin;
				}
			}
		}
	}

	public override SageNodeSlotType NodeSlotType 
	{ 
		get 
		{
			return SageNodeSlotType.FloatBlendEntry;
		}
	}

	public override void Init ()
	{
		base.Init ();
		SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output);
	}

	public override void EnsureAllPortsCreated ()
	{
		base.EnsureAllPortsCreated ();

		if (Outputs.Count == 0) 
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output);
		}
	}

	public override void ReadFromConfig (SageNodeSlotConfig config)
	{
		base.ReadFromConfig (config);
		// Min is read again after Max, so a stored Min above the old Max (default 1) is kept.
		Min = Config.Floats.Get ("Min", Min);
		// Example: stored Min 2 and Max 3 with the defaults 0 and 1. The first read clamps Min to
		// 1, Max becomes 3, and the second read sets Min to 2.
		Max = Config.Floats.Get ("Max", Max);
		Min = Config.Floats.Get ("Min", Min);
	}

	public override SageNodeSlotConfig WriteToConfig ()
	{
		Config.Floats.Set ("Min", Min);
		Config.Floats.Set ("Max", Max);
		return base.WriteToConfig ();
	}

	float m_fMin;
	/// <summary>
	/// The default range is 0..1.
	/// </summary>
	float m_fMax = 1f;
}
}
