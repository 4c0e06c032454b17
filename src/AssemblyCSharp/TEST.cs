/*
 * Declares an empty class whose parameterless constructor does nothing and which holds no state.
 */
namespace AssemblyCSharp
{
	public class TEST
	{
		public TEST ()
		{
		}
	}
}
