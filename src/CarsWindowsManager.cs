using System;

/// <summary>
/// The garage ("UiMotoSelection") as a menu of the incoming links: its pages are the bikes, in
/// garage order.
/// </summary>
public class CarsWindowsManager : MenuWindow
{
	/// <summary>
	/// Shows the bike on that page. It is also kept as the last viewed bike, so a garage that
	/// has not laid out its pages yet opens on it.
	/// </summary>
	public void MoveToPage(int page)
	{
		if (!Enum.IsDefined(typeof(eBike), page))
		{
			return;
		}
		Configuration.Instance.Bike.LastViewedBike = (eBike)page;
		UiMotoSelection garage = GetComponent<UiMotoSelection>();
		if (garage && garage.Hsp)
		{
			garage.Hsp.centerPage(page);
		}
	}

	/// <summary>
	/// The garage's own back button.
	/// </summary>
	public override void BackButton()
	{
		UiMotoSelection garage = GetComponent<UiMotoSelection>();
		if (garage)
		{
			garage.goBack();
		}
		else
		{
			base.BackButton();
		}
	}
}
