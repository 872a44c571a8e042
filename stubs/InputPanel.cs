// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Windows Mobile on-screen keyboard: a
// device part that desktop .NET does not have. It only keeps the Enabled flag that EditForm sets;
// a desktop keyboard needs no panel raised.
namespace Microsoft.WindowsCE.Forms
{
	/// <summary>
	/// Plain stand-in for the on-screen keyboard of Windows Mobile.
	/// </summary>
	public class InputPanel
	{
		private bool _enabled;

		/// <summary>
		/// Whether the on-screen keyboard is raised; here only remembered.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				_enabled = value;
			}
		}
	}
}
