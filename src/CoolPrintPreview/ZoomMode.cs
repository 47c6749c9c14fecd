namespace CoolPrintPreview
{
	/// <summary>
	/// Mode of print preview zooming.
	/// </summary>
	enum ZoomMode
	{
		ActualSize,
		FullPage,
		PageWidth,
		TwoPages,
		/// <summary>
		/// Zoom set explicitly rather than fitted to the page.
		/// </summary>
		Custom
	}
}
