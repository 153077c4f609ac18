/*
 * Defines an Image that adds one integer bindable property named Speed.
 */
namespace valraNix.Controls;

public class CloudImage : Image
{
	public int Speed
	{
		get { return (int)GetValue(SpeedProperty); }
		set { SetValue(SpeedProperty, value); }
	}

	/// <summary>
	/// No default value is given, so Speed starts at 0.
	/// </summary>
	public static readonly BindableProperty SpeedProperty =
		BindableProperty.Create(nameof(Speed), typeof(int), typeof(CloudImage));
}
