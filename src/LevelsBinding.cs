using System.Collections;
using System.Collections.Generic;
using TordeRel;

public class LevelsBinding : Binding<Levels>
{
	private Levels levels;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	protected override IEnumerable AwakeEx()
	{
		return WaitAll(
			base.AwakeEx(),
			GetService<Levels>(out levels)
		);
	}

	/// <summary>
	/// Gets the data.
	/// </summary>
	/// <returns>The data.</returns>
	protected override Levels GetData()
	{
		// Exposes the Levels service as binding data, so other bindings such as BindingToBinding
		// can derive from it.
		return levels;
	}
}
