// Stand-in for the Pocket PC soft keyboard (Microsoft.WindowsCE.Forms.InputPanel):
// a desktop has none, so Enabled is only kept.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		public bool Enabled { get; set; }
	}
}
