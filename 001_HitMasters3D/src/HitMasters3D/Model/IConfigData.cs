namespace HitMasters3D.Model
{
	/// <summary>
	/// Marks a config section that a ConfigDataSO asset holds.
	/// </summary>
	public interface IConfigData
	{
	}
}
