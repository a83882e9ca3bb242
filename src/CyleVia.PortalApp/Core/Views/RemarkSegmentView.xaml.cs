/*
 * Builds the XAML-defined content view, subscribes a Loaded handler that does nothing yet, and
 * exposes the binding context as a segment service.
 */
using System;
using Microsoft.Maui.Controls;
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

/// <summary>
/// 备注片段
/// </summary>
public partial class RemarkSegmentView : ContentView
{
	public RemarkSegmentView()
	{
		InitializeComponent();
		this.Loaded += RemarkSegmentView_Loaded;
	}

	private async void RemarkSegmentView_Loaded(object? sender, EventArgs e)
	{
	}

	#region

	/// <summary>
	/// Re-read on every access, so it follows BindingContext changes; yields null when the context
	/// is unset or doesn't implement the interface.
	/// </summary>
	public IInspectionSegmentService? RemarkSegmentViewModel => BindingContext as IInspectionSegmentService;


	#endregion
}
