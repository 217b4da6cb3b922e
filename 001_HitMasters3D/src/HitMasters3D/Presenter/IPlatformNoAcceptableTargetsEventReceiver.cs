/*
 * Parameterless callback for a platform's no-acceptable-targets event.
 */
namespace HitMasters3D.Presenter
{
	public interface IPlatformNoAcceptableTargetsEventReceiver
	{
		void Receive();
	}
}
