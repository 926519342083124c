// Stand-in for AeAgent, the analytics SDK (no analytics here): the calls the game makes, which report nothing.
using System.Collections.Generic;

public class AeAgent
{
	public static void _setUserId(string userId) { }

	public static void _startSession() { }

	public static void _onEvent(string eventId, string label, string key, string value) { }

	public static void _onEventWithDictionary(string eventId, string label, Dictionary<string, string> values) { }

	public static void _onChargeRequest(string orderId, string iapId, int currencyAmount, int currencyType, int virtualCurrencyAmount, int paymentType) { }

	public static void _onChargeSuccess(string orderId) { }

	public static void _reportError(string message, string errorType) { }
}
