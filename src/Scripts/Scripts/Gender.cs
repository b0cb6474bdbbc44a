/// <summary>
/// The two player genders; boy is the default value, zero.
/// </summary>
public enum Gender
{
	boy,
	girl
}
