/// <summary>
/// Weather presets. cleared is the saved default; random weather picks rain..thunder, which must stay
/// contiguous and last, with storm, fog and snow between them; WeatherController.ChangeWeather cycles
/// 0..4. The number goes into ghost files.
/// </summary>
public enum eWeather
{
	cleared = 0,
	rain = 1,
	storm = 2,
	fog = 3,
	snow = 4,
	thunder = 5
}
