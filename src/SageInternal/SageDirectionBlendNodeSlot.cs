/*
 * Splits one direction value across eight float outputs. Each output stands for the direction
 * index/8 on a range that wraps round. A value between two connected outputs is shared between
 * them by linear interpolation. Input 0 carries the direction and input 1 a multiplier applied to
 * each weight, and a change to either one reruns UpdateBlendOutputs. Only outputs with links are
 * considered or written, and PostInit sets the direction to negative infinity to mark that none
 * has arrived yet.
 */
namespace SageInternal
{
public class SageDirectionBlendNodeSlot : SageBaseNodeSlot 
{
	public SageDirectionBlendNodeSlot () : base()
	{
	}

	/// <summary>
	/// Factory callback; the config is not read, so every instance starts the same.
	/// </summary>
	private static SageDirectionBlendNodeSlot Create (SageNodeSlotConfig nodeConfig)
	{
		return new SageDirectionBlendNodeSlot();
	}

	public static void Register ()
	{
		// Ties the DirectionBlend slot type to Create so the factory can build this slot from its
		// type.
		SageFactory.RegisterNodeSlotType (SageNodeSlotType.DirectionBlend, new SageNodeSlotDefinition (
			new CreateNodeSlotDelegate (Create)));
	}

	public override SageNodeSlotType NodeSlotType
	{
		get
		{
			return SageNodeSlotType.DirectionBlend;
		}
	}

	public override void Init ()
	{
		base.Init ();
	}

	public override void PostInit ()
	{
		base.PostInit ();
		// Negative infinity is the no-direction marker that OnInputValueChanged tests before
		// reacting to a multiplier change.
		m_fValue = float.NegativeInfinity;
	}

	public override void EnsureAllPortsCreated ()
	{
		base.EnsureAllPortsCreated ();

		// Pads to two inputs (direction, multiplier) and eight outputs while keeping ports already
		// present; the loops end only once each created port is counted in Inputs or Outputs.
		while (Inputs.Count < sc_nDirectionBlendInputSlots)
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}
		while (Outputs.Count < mc_nOutputBlendPortsCount)
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output);
		}
	}

	public void UpdateBlendOutputs()
	{
		// How a weight pair is picked: a match on an output's own direction gives that output full
		// weight. Otherwise the nearest connected output at or below the value and the nearest
		// above it are found.
		float fDirectionToDetermineBlend = m_fValue;

		int nClosestLowerDirectionIndex = int.MinValue;
		int nClosestHigherDirectionIndex = int.MaxValue;

		// Span of connected outputs, used only by the wrap case below.
		int nTheLowestConnectedDirectionPortIndex = int.MaxValue;
		int nTheHighestConnectedDirectionPortIndex = int.MinValue;

		for (int nPortIndex = 0; nPortIndex < mc_nOutputBlendPortsCount; nPortIndex++) 
		{
			if (Outputs[nPortIndex].Links.Count > 0) 
			{
				if (nPortIndex < nTheLowestConnectedDirectionPortIndex) 
				{
					nTheLowestConnectedDirectionPortIndex = nPortIndex;
				}
				if (nPortIndex > nTheHighestConnectedDirectionPortIndex) 
				{
					nTheHighestConnectedDirectionPortIndex = nPortIndex;
				}
			}
		}

		// Runs one step past the last output: index 8 folds back to slot 0 but keeps blend value
		// 1.0. This lets a value between the highest connected output and 1.0 blend toward output
		// 0 when output 0 is linked.
		for (int nOutputPortIndex = 0; nOutputPortIndex <= mc_nOutputBlendPortsCount; nOutputPortIndex++) 
		{
			int nOutputSlotIndex = nOutputPortIndex;
			while (nOutputSlotIndex >= mc_nOutputBlendPortsCount) 
			{
				nOutputSlotIndex -= mc_nOutputBlendPortsCount;
			}
			if (Outputs[nOutputSlotIndex].Links.Count > 0) 
			{
				float fBlendValueOfOutput = nOutputPortIndex / (float)mc_nOutputBlendPortsCount;

				// Exact hit: only the higher index is kept, which routes to the single-output
				// branch below; a value of 1.0 matches index 8 and so lands on output 0.
				if (fDirectionToDetermineBlend == fBlendValueOfOutput) 
				{
					nClosestLowerDirectionIndex = int.MinValue;
					nClosestHigherDirectionIndex = nOutputPortIndex;
					break;
				}
				if (fDirectionToDetermineBlend >= fBlendValueOfOutput) 
				{
					if (nOutputPortIndex > nClosestLowerDirectionIndex) 
					{
						nClosestLowerDirectionIndex = nOutputPortIndex;
					}
				}
				if (fDirectionToDetermineBlend <= fBlendValueOfOutput) 
				{
					// Indices rise through the loop, so the first connected index above an already
					// found lower one becomes the higher side. With no lower side none is taken,
					// which leaves values below every connected output to the wrap case.
					if ((nOutputPortIndex < nClosestHigherDirectionIndex) && (nOutputPortIndex > nClosestLowerDirectionIndex) && (nClosestLowerDirectionIndex >= 0)) 
					{
						nClosestHigherDirectionIndex = nOutputPortIndex;
					}
				}
			}
		}

		// Wrap case, with outputs 2 and 6 linked (0.25, 0.75): value 0.1 gives lower 6 and higher
		// 10, and the value becomes 1.1. The blend is then (1.1-0.75)/(1.25-0.75) = 0.7 for output
		// 2 and 0.3 for output 6.
		if (nClosestHigherDirectionIndex == int.MaxValue) 
		{
			float fBlendValueOfLowestOutput = nTheLowestConnectedDirectionPortIndex / (float)mc_nOutputBlendPortsCount;
			float fBlendValueOfHighestOutput = nTheHighestConnectedDirectionPortIndex / (float)mc_nOutputBlendPortsCount;
			if ((fDirectionToDetermineBlend < fBlendValueOfLowestOutput) || (fDirectionToDetermineBlend > fBlendValueOfHighestOutput)) 
			{
				nClosestLowerDirectionIndex = nTheHighestConnectedDirectionPortIndex;
				nClosestHigherDirectionIndex = (nTheLowestConnectedDirectionPortIndex) + mc_nOutputBlendPortsCount;
			}
			// Only values below the lowest output are shifted by one whole turn, so they sit
			// between the highest output and the lowest plus eight.
			if (fDirectionToDetermineBlend < fBlendValueOfLowestOutput) 
			{
				fDirectionToDetermineBlend++;
			}
		}

		if (nClosestLowerDirectionIndex != int.MinValue && nClosestHigherDirectionIndex != int.MaxValue) 
		{
			float fNormalizedClosestLowerDirection = nClosestLowerDirectionIndex / (float)mc_nOutputBlendPortsCount;
			float fNormalizedClosestHigherDirection = nClosestHigherDirectionIndex / (float)mc_nOutputBlendPortsCount;

			// Fraction of the way from the lower to the higher direction; 0 gives the lower output
			// all the weight and 1 gives it all to the higher output.
			float fBlendValueBetweenLowerAndHigherClosest = (fDirectionToDetermineBlend - fNormalizedClosestLowerDirection) / (fNormalizedClosestHigherDirection - fNormalizedClosestLowerDirection);

			float fFirstOutputBlend = 1.0f - fBlendValueBetweenLowerAndHigherClosest;
			float fSecondOutputBlend = fBlendValueBetweenLowerAndHigherClosest;

			// Fold indices of 8 and above back to real output slots, after the fraction has been
			// computed from the unfolded ones.
			while (nClosestLowerDirectionIndex >= mc_nOutputBlendPortsCount)
				{nClosestLowerDirectionIndex -= mc_nOutputBlendPortsCount;}
			while (nClosestHigherDirectionIndex >= mc_nOutputBlendPortsCount)
				{nClosestHigherDirectionIndex -= mc_nOutputBlendPortsCount;}
			
			for (int nOutputIndex = 0; nOutputIndex < Outputs.Count; nOutputIndex++) 
			{
				if (Outputs[nOutputIndex].Links.Count > 0)
					{
					if (nOutputIndex == nClosestLowerDirectionIndex) 
					{
						// A single connected output is both sides of the wrap, so it takes both weights.
						Outputs[nOutputIndex].Value = (nClosestLowerDirectionIndex == nClosestHigherDirectionIndex ? 1.0f : fFirstOutputBlend) * m_fOutputMultiplier;
					}
					else if (nOutputIndex == nClosestHigherDirectionIndex) 
					{
						Outputs[nOutputIndex].Value = fSecondOutputBlend * m_fOutputMultiplier;
					}
					else
					{
						// Other linked outputs are zeroed so weights from an earlier direction
						// don't linger.
						Outputs[nOutputIndex].Value = 0.0f;
					}
				}
			}
		}
		else if (nClosestLowerDirectionIndex != int.MinValue) 
		{
			while (nClosestLowerDirectionIndex >= mc_nOutputBlendPortsCount) 
			{
				nClosestLowerDirectionIndex -= mc_nOutputBlendPortsCount;
			}
			for (int nOutputIndex = 0; nOutputIndex < Outputs.Count; nOutputIndex++) 
			{
				if (Outputs[nOutputIndex].Links.Count > 0)
				{
					Outputs[nOutputIndex].Value = (nOutputIndex == nClosestLowerDirectionIndex) ? 1.0f * m_fOutputMultiplier : 0.0f;
				}
			}
		}
		else if (nClosestHigherDirectionIndex != int.MaxValue) 
		{
			// Reached only from an exact hit: the matched output takes full weight and the other
			// linked outputs get 0.
			while (nClosestHigherDirectionIndex >= mc_nOutputBlendPortsCount) 
			{
				nClosestHigherDirectionIndex -= mc_nOutputBlendPortsCount;
			}
			for (int nOutputIndex = 0; nOutputIndex < Outputs.Count; nOutputIndex++) 
			{
				if (Outputs[nOutputIndex].Links.Count > 0)
				{
					Outputs[nOutputIndex].Value = (nOutputIndex == nClosestHigherDirectionIndex) ? 1.0f * m_fOutputMultiplier : 0.0f;
				}
			}
		}
		else
		{
			// Neither side found: every linked output receives the raw direction times the
			// multiplier instead of a weight.
			for (int nOutputIndex = 0; nOutputIndex < Outputs.Count; nOutputIndex++) 
			{
				if (Outputs[nOutputIndex].Links.Count > 0)
					{Outputs[nOutputIndex].Value = m_fValue * m_fOutputMultiplier;}
			}
		}
	}

	public override void OnInputValueChanged (ISageNodePort source, int portIndex, object value)
	{
		// The cast needs value to be a boxed float; an unchanged direction skips the update.
		if ((source != null) && (source.VariableType == SageVariableType.Float) && (portIndex == sc_nDirectionBlendInputPortIndex))
		{
			float fValue = (float)value;
			if (fValue != m_fValue) 
			{
				m_fValue = fValue;
				UpdateBlendOutputs ();
			}
		}
		else if ((source != null) && (source.VariableType == SageVariableType.Float) && (portIndex == sc_nDirectionBlendMultiplierInputPortIndex))
		{
			float fValue = (float)value;
			if (fValue != m_fOutputMultiplier) 
			{
				m_fOutputMultiplier = fValue;
				// Until a direction has arrived there is nothing to blend; the direction's first
				// value blends with the multiplier kept here.
				if (m_fValue != float.NegativeInfinity)
				{
					UpdateBlendOutputs ();
				}
			}
		}
	}

	/// <summary>
	/// Port 0 is the direction and port 1 the multiplier; the eight outputs split the range 0..1
	/// into steps of 0.125.
	/// </summary>
	private const int sc_nDirectionBlendInputSlots = 2;
	private const int sc_nDirectionBlendInputPortIndex = 0;
	private const int sc_nDirectionBlendMultiplierInputPortIndex = 1;
	private const int mc_nOutputBlendPortsCount = 8;
	private const int mc_nOutputBlendPortIndex = 0;

	/// <summary>
	/// Direction compared against index/8 of each output; negative infinity until the first value
	/// arrives.
	/// </summary>
	private float m_fValue;
	/// <summary>
	/// Scales each non-zero weight; stays 1 until input 1 sends a value.
	/// </summary>
	private float m_fOutputMultiplier = 1.0f;
}
}
