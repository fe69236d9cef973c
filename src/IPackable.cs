/// <summary>
/// Anything a pack can hold: gear items and skill cards. ToString() gives the asset or skill name.
/// </summary>
public interface IPackable
{
}
