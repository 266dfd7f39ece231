/*
 * Keeps one process-wide stack of EventHandler delegates and runs them when the current AppDomain
 * unloads or the process exits. The single instance, built by the static constructor, subscribes
 * its own OnDomainExit to both events. PushHandler and OnDomainExit share one static lock.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Threading;


internal class DomainExitStack : Stack
{
	
	private static object lockObject;
	
	internal static DomainExitStack instance;
	
	[SecurityCritical]
	static DomainExitStack()
	{
		DomainExitStack.lockObject = new object();
		DomainExitStack.instance = new DomainExitStack();
	}
	

	[SecuritySafeCritical]
	private DomainExitStack()
	{
		EventHandler onExit = new EventHandler(this.OnDomainExit);
		AppDomain.CurrentDomain.DomainUnload += onExit;
		AppDomain.CurrentDomain.ProcessExit += onExit;
	}

	[SecuritySafeCritical]
	internal void PushHandler(EventHandler handler)
	{
		bool lockTaken = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// lockTaken records whether the lock was actually taken, so finally releases it
			// only in that case.
			Monitor.Enter(DomainExitStack.lockObject, ref lockTaken);
			// Prepares the delegate in advance so it can run inside the constrained region of
			// OnDomainExit.
			RuntimeHelpers.PrepareDelegate(handler);
			base.Push(handler);
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(DomainExitStack.lockObject);
			}
		}
	}

	[SecurityCritical]
	[PrePrepareMethod]
	private void OnDomainExit(object sender, EventArgs e)
	{
		bool lockTaken = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			Monitor.Enter(DomainExitStack.lockObject, ref lockTaken);
			// Stack enumeration runs from top to bottom, so the handler pushed last runs first.
			// Nothing is popped, so each exit event that fires runs them all.
			foreach (EventHandler handler in this)
			{
				handler(sender, e);
			}
		}
		finally
		{
			if (lockTaken)
			{
				Monitor.Exit(DomainExitStack.lockObject);
			}
		}
	}
}
