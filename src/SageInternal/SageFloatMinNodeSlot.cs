/*
 * Writes the smallest value among the float inputs that currently hold a value to each float
 * output, recomputed whenever a float input changes. EnsureAllPortsCreated gives the slot at least
 * two inputs and one output.
 */
namespace SageInternal
{
public class SageFloatMinNodeSlot : SageBaseNodeSlot 
{
	public SageFloatMinNodeSlot () : base()
	{
	}

	private static SageFloatMinNodeSlot Create (SageNodeSlotConfig nodeConfig)
	{
		return new SageFloatMinNodeSlot();
	}

	public static void Register ()
	{
		SageFactory.RegisterNodeSlotType (SageNodeSlotType.FloatMin, new SageNodeSlotDefinition (
			new CreateNodeSlotDelegate (Create)));
	}

	public override SageNodeSlotType NodeSlotType
	{ 
		get
		{
			return SageNodeSlotType.FloatMin;
		}
	}

	public override void OnInputValueChanged (ISageNodePort source, int portIndex, object value)
	{
		// The changed port and value are not used; every input is rescanned, so the result does
		// not depend on the order values arrive in.
		if (source.VariableType == SageVariableType.Float) 
		{
			// Example: inputs 3, -1 and one without a value give a minimum of -1 from two values;
			// inputs without a value are skipped rather than counted as 0.
			float fMinValue = float.MaxValue;
			int nNumberOfValues = 0;
			for (int i = 0; i < Inputs.Count; i++) 
			{
				if (Inputs [i].VariableType == SageVariableType.Float && Inputs [i].Value != null) 
				{
					fMinValue = UnityEngine.Mathf.Min (fMinValue, (float)Inputs [i].Value);
					nNumberOfValues++;
				}
			}

			// If no input holds a value yet, the outputs keep what they had instead of receiving
			// float.MaxValue.
			if (nNumberOfValues > 0) 
			{
				for (int i = 0; i < Outputs.Count; i++) 
				{
					if (Outputs [i].VariableType == SageVariableType.Float) 
					{
						Outputs [i].Value = fMinValue;
					}
				}
			}
		}
	}

	public override void EnsureAllPortsCreated ()
	{
		base.EnsureAllPortsCreated ();

		// Two separate checks raise a slot with zero or one input to two inputs; a slot with more
		// is left as it is.
		if (Inputs.Count == 0) 
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}
		if (Inputs.Count == 1) 
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Input);
		}

		if (Outputs.Count == 0) 
		{
			SageFactory.CreateNodePort (this, SageNodePortType.Base, SageVariableType.Float, SageNodePortDirection.Output);
		}
	}
}
}
