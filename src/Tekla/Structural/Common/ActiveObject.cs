using System.Security.Permissions;

namespace Tekla.Structural.Common
{
	/// <summary>
	/// Allows for COM interop with an active objects running compiled code when using a compiled schema extension.
	/// 
	/// To register an object:
	/// - Add this to the class:
	///   // This attribute must be defined.
	///	  [ComVisible(true)]
	///	  public class MyObject : ActiveObject
	///   {
	///     public MyObject() : base(true){}
	///   }
	///   
	/// - Register with regasm: e.g.
	///   C:\Windows\Microsoft.NET\Framework64\v2.0.50727\regasm.exe /tlb Tekla.Structural.Common.dll
	/// </summary>
	public class ActiveObject : Disposable
	{
		/// <summary>
		/// Handle returned by the running object table; it is the only way to revoke this
		/// registration later.
		/// </summary>
		readonly int _handle; 

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		public ActiveObject(bool strong)
		{
			// Registration happens in the base constructor, so the object is reachable through COM
			// before any derived constructor body runs.
			_handle = RunningObjectTable.Register(this, strong);
		}

		[SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
		protected override void Dispose(bool disposing)
		{
			// Revokes the constructor's registration whatever the value of disposing.
			RunningObjectTable.Release(_handle);
			base.Dispose(disposing);
		}
	}
}
