/// <summary>
/// The AI of one side; BaseCampManager keeps a field of it.
/// </summary>
public class BaseAI
{
}
