/*
 * Drives the blend entry slots held by the same parent, using input 0 as a float value and input 1
 * as a multiplier; each change reruns UpdateBlendOutputs. That method finds each entry slot whose
 * Min..Max range contains the value and zeroes the output of every other entry. It then splits the
 * weight between the matching entries by where the value sits in their overlap. This slot has no
 * outputs of its own and writes straight to output 0 of the entries.
 */
namespace SageInternal
{
public class SageFloatBlendControllerNodeSlot : SageBaseNodeSlot 
{
	public SageFloatBlendControllerNodeSlot () : base()
	{
	}

	private static SageFloatBlendControllerNodeSlot Create (SageNodeSlotConfig nodeConfig)
	{
		return new SageFloatBlendControllerNodeSlot();
	}

	public static void Register ()
	{
		SageFactory.RegisterNodeSlotType (SageNodeSlotType.FloatBlendController, new SageNodeSlotDefinition (
			new CreateNodeSlotDelegate (Create)));
	}

	public override SageNodeSlotType NodeSlotType
	{
		get
		{
			return SageNodeSlotType.FloatBlendController;
		}
	}

	public override void Init ()
	{
		base.Init ();
		// Creates the value input; EnsureAllPortsCreated adds the multiplier as the second input.
		SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
	}

	public override void PostInit ()
	{
		base.PostInit ();
		// Negative infinity lies outside any finite entry range, so an update before the first
		// value zeroes the entries.
		m_fValue = float.NegativeInfinity;
	}

	public override void EnsureAllPortsCreated ()
	{
		base.EnsureAllPortsCreated ();

		if (Inputs.Count == 0)
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}

		if (Inputs.Count == 1)
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}
	}

	public void UpdateBlendOutputs()
	{
		// Narrowest overlap of the matching ranges, tightened by each entry that contains the
		// value.
		m_fCurrentBlendingMinOfMaxs = float.MaxValue;
		m_fCurrentBlendingMaxOfMins = float.MinValue;
	
		m_oBlendingSlots.Clear ();
		// Scanning starts at parent slot 1, so slot 0 is never taken as an entry; slots of other
		// types are skipped.
		for (int nSlotIndex = 1; nSlotIndex < Parent.Slots.Count; nSlotIndex++) 
		{
			if (Parent.Slots[nSlotIndex] is SageFloatBlendEntryNodeSlot) 
			{
				SageFloatBlendEntryNodeSlot oBlendSlot = Parent.Slots[nSlotIndex] as SageFloatBlendEntryNodeSlot;
				// Ranges are inclusive at both ends, so a value on a shared boundary matches both
				// entries.
				if ((m_fValue >= oBlendSlot.Min) && (m_fValue <= oBlendSlot.Max)) 
				{
					m_oBlendingSlots.Add(oBlendSlot);
					if (oBlendSlot.Max < m_fCurrentBlendingMinOfMaxs) 
					{
						m_fCurrentBlendingMinOfMaxs = oBlendSlot.Max;
					}
					if (oBlendSlot.Min > m_fCurrentBlendingMaxOfMins) 
					{
						m_fCurrentBlendingMaxOfMins = oBlendSlot.Min;
					}
				}
				else if (oBlendSlot.Outputs.Count > 0) 
				{
					oBlendSlot.Outputs[0].Value = 0.0f;
				}
			}
		}
		// Example: ranges 0..0.6 and 0.4..1 with value 0.5 give min of maxes 0.6, max of mins 0.4,
		// so (0.5-0.6)/(0.4-0.6) = 0.5. Ranges that only meet at the value share it equally.
		float fBlendValueBetweenLowerAndHigherClosest = (m_fCurrentBlendingMaxOfMins == m_fCurrentBlendingMinOfMaxs) ? 0.5f : (m_fValue - m_fCurrentBlendingMinOfMaxs) / (m_fCurrentBlendingMaxOfMins - m_fCurrentBlendingMinOfMaxs);

		// A sole matching entry gets the full multiplier; with no match the loop below does
		// nothing and the entries were already zeroed above.
		if (m_oBlendingSlots.Count == 1) 
		{
			if (m_oBlendingSlots[0].Outputs.Count > 0) 
			{
				m_oBlendingSlots [0].Outputs [0].Value = 1.0f * m_fOutputMultiplier;
			}
		}
		else 
		{
			for (int nSlotIndex = 0; nSlotIndex < m_oBlendingSlots.Count; nSlotIndex++) 
			{
				// An entry whose Min is closer to the overlap's upper bound takes 1 - blend, and
				// the other side takes blend. Example: 0..0.6 and 0.4..1 at 0.55 give blend 0.25.
				// The 0.4..1 entry has Min diff 0.2 against Max diff 0.6 and gets 0.75, and the
				// 0..0.6 entry gets 0.25.
				float fMinDiff = System.Math.Abs (m_oBlendingSlots[nSlotIndex].Min - m_fCurrentBlendingMinOfMaxs);
				float fMaxDiff = System.Math.Abs (m_oBlendingSlots[nSlotIndex].Max - m_fCurrentBlendingMaxOfMins);

				bool bMinIsCloser = fMinDiff < fMaxDiff;
				float fBlendValueOfSlot = bMinIsCloser ? 1f - fBlendValueBetweenLowerAndHigherClosest : fBlendValueBetweenLowerAndHigherClosest;
				if (m_oBlendingSlots[nSlotIndex].Outputs.Count > 0) 
				{
					m_oBlendingSlots[nSlotIndex].Outputs[0].Value = fBlendValueOfSlot * m_fOutputMultiplier;
				}
			}
		}
	}

	public override void OnInputValueChanged (ISageNodePort source, int portIndex, object value)
	{
		if ((source != null) && (source.VariableType == SageVariableType.Float) && (portIndex == sc_nValueInputPortIndex))
		{
			float fValue = (float)value;
			if (fValue != m_fValue) 
			{
				m_fValue = fValue;
				UpdateBlendOutputs ();
			}
		}
		else if ((source != null) && (source.VariableType == SageVariableType.Float) && (portIndex == sc_nMultiplierInputPortIndex))
		{
			float fValue = (float)value;
			if (fValue != m_fOutputMultiplier) 
			{
				m_fOutputMultiplier = fValue;
				// This reruns the update even before a value has arrived.
				UpdateBlendOutputs ();
			}
		}
	}

	private const int mc_nOutputBlendPortIndex = 0;
	private const int sc_nValueInputPortIndex = 0;
	private const int sc_nMultiplierInputPortIndex = 1;
	private float m_fValue;
	private float m_fCurrentBlendingMinOfMaxs;
	private float m_fCurrentBlendingMaxOfMins = 1f;
	/// <summary>
	/// Reused on each update to hold the entries that contain the value; cleared at the start of
	/// every run.
	/// </summary>
	private System.Collections.Generic.List <SageFloatBlendEntryNodeSlot> m_oBlendingSlots = new System.Collections.Generic.List<SageFloatBlendEntryNodeSlot> (5);
	private float m_fOutputMultiplier = 1.0f;
}
}
