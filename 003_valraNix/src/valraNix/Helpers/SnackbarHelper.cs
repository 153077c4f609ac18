/*
 * Shows a short snackbar styled by message type, with two overloads. One overload builds the
 * snackbar with Snackbar.Make and calls Show on it. The other calls DisplaySnackbar on a given
 * VisualElement. Both skip null or empty messages, use the same colours and 12-point fonts, add an
 * "OK" action with no callback, and last three seconds.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using valraNix.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace valraNix.Helpers;

public static class SnackbarHelper
{
	/// <summary>
	/// Before showing, this overload waits half a second on iOS only. On other platforms it shows
	/// the snackbar right away.
	/// </summary>
	public static async Task ShowSnackbar(SnackbarMessageType messageType, string message)
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}

		var backgroundColor = string.Empty;
		var textColor = string.Empty;

		var cancellationTokenSource = new CancellationTokenSource();

		// Error messages get a red palette. Every other SnackbarMessageType value falls to the
		// else branch and gets the green palette.
		if(messageType == SnackbarMessageType.Error)
		{
			backgroundColor = "#fbe9eb";
			textColor = "#dc3545";
		}
		else
		{
			backgroundColor = "#e7f6dc";
			textColor = "#486b2f";
		}

		var snackbarOptions = new SnackbarOptions
		{
			BackgroundColor = Color.FromArgb(backgroundColor),
			TextColor = Color.FromArgb(textColor),
			CornerRadius = new CornerRadius(5),
			ActionButtonFont = Microsoft.Maui.Font.SystemFontOfSize(12, FontWeight.Bold),
			ActionButtonTextColor = Color.FromArgb(textColor),
			Font = Microsoft.Maui.Font.SystemFontOfSize(12, FontWeight.Regular)
		};

		var duration = TimeSpan.FromSeconds(3);

		// The action is passed as null, so tapping "OK" only runs the snackbar's own handling and
		// no extra callback.
		var snackbar = Snackbar.Make(message, null, "OK", duration, snackbarOptions);

		if(Microsoft.Maui.Devices.DeviceInfo.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS)
		{
			await Task.Delay(500);
		}

		await snackbar.Show(cancellationTokenSource.Token);
	}

	/// <summary>
	/// Uses the same empty-message check and palette as the other overload. It has no iOS delay and
	/// shows the snackbar through the DisplaySnackbar extension on visualElement.
	/// </summary>
	public static async Task ShowSnackbar(SnackbarMessageType messageType, string message, VisualElement visualElement)
	{
		if (string.IsNullOrEmpty(message))
		{
			return;
		}

		var backgroundColor = string.Empty;
		var textColor = string.Empty;

		var cancellationTokenSource = new CancellationTokenSource();

		if (messageType == SnackbarMessageType.Error)
		{
			backgroundColor = "#fbe9eb";
			textColor = "#dc3545";
		}
		else
		{
			backgroundColor = "#e7f6dc";
			textColor = "#486b2f";
		}

		var snackbarOptions = new SnackbarOptions
		{
			BackgroundColor = Color.FromArgb(backgroundColor),
			TextColor = Color.FromArgb(textColor),
			CornerRadius = new CornerRadius(5),
			ActionButtonFont = Microsoft.Maui.Font.SystemFontOfSize(12, FontWeight.Bold),
			ActionButtonTextColor = Color.FromArgb(textColor),
			Font = Microsoft.Maui.Font.SystemFontOfSize(12, FontWeight.Regular)
		};

		var duration = TimeSpan.FromSeconds(3);

		await visualElement.DisplaySnackbar(message, null, "OK", duration, snackbarOptions);
	}
}
