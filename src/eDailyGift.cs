/// <summary>
/// The days of the daily gift cycle (0..4).
/// </summary>
public enum eDailyGift
{
	day1 = 0,
	day2 = 1,
	day3 = 2,
	day4 = 3,
	day5 = 4
}
