/*
 * Result of a physical-device operation, made of a cancel reason plus text. NOT_AN_ERROR in the
 * reason means success, and every constructor sets both fields.
 */
using System.Runtime.InteropServices;

namespace MIVEZA.CPUInstaller
{
	public class PhysicalDeviceOperationResultWrapper
	{
		private CanceledEventTypeWrapper _reason;
		
		private string _message;
		
		public PhysicalDeviceOperationResultWrapper(CanceledEventTypeWrapper reason, string message)
		{
			_reason = reason;
			_message = message;
		}
		
		public PhysicalDeviceOperationResultWrapper(CanceledEventTypeWrapper reason)
		{
			_reason = reason;
			// Empty text rather than null, so GetMessage callers can use the result directly.
			_message = "";
		}
		
		public PhysicalDeviceOperationResultWrapper()
		{
			// The parameterless form records success with empty text.
			_reason = CanceledEventTypeWrapper.NOT_AN_ERROR;
			_message = "";
		}
		
		public CanceledEventTypeWrapper GetReason()
		{
			CanceledEventTypeWrapper canceledEventTypeWrapper = _reason;
			System.GC.KeepAlive(this);
			return canceledEventTypeWrapper;
		}
		
		public string GetMessage()
		{
			return _message;
		}
		
		[return: MarshalAs(UnmanagedType.U1)]
		public bool HasFailed()
		{
			// Only the reason decides: any value except NOT_AN_ERROR counts as failure, so a
			// failure built without a message still returns true alongside an empty message.
			bool result;
			if (_reason != CanceledEventTypeWrapper.NOT_AN_ERROR)
				result = true;
			else
				result = false;
			return result;
		}
	}
}
