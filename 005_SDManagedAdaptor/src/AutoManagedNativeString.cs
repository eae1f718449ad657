using System;

namespace SDManagedAdaptor
{
	/// <summary>
	/// Owns one native string made from a managed string and releases it in Dispose, so callers can
	/// scope it with using.
	/// </summary>
	public class AutoManagedNativeString : IDisposable
	{
		// a pointer to the native string allocated by this class
		unsafe public ushort *wszString;

		public unsafe AutoManagedNativeString(string s)
		{
			// wszString is created here. The marshaler is called, which allocates the memory for wszString
			wszString = StringMarshaler.ManagedToNativeComString(s);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// we need to cleanup unmanaged stuff here explicitly, since the GC won't call CleanupNativeData for us
				CleanupNativeData();
			}
		}
    
		unsafe void CleanupNativeData()
		{
			StringMarshaler.CleanUpNativeComString(wszString);
		}

		/// <summary>
		/// There is no finalizer, so the native string is released only when Dispose is called.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
