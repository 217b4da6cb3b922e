/*
 * Callback interface with one method for each ATT status: not determined, restricted, denied,
 * authorized.
 */
namespace GameAnalyticsSDK
{
	public interface IGameAnalyticsATTListener
	{
		void GameAnalyticsATTListenerNotDetermined();		
		void GameAnalyticsATTListenerRestricted();		
		void GameAnalyticsATTListenerDenied();		
		void GameAnalyticsATTListenerAuthorized();	
	}
}
