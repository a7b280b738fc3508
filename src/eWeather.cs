/// <summary>
/// Weather presets. cleared is the saved default; random weather picks rain..thunder, which must stay
/// contiguous and last; WeatherController.ChangeWeather cycles 0..4. The number goes into ghost files.
/// </summary>
public enum eWeather
{
	cleared = 0,
	storm = 1,
	fog = 2,
	snow = 3,
	rain = 4,
	thunder = 5
}
