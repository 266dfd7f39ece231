/*
 * Load-failure exception that carries a second exception raised after the primary one.
 * InnerException holds the primary and NestedException the later one. ToString lays out the type,
 * the message and both exceptions in marked sections, using an empty string for any that is null.
 * NestedException is written to and read back from serialization info under one key, so it
 * survives serialization.
 */
using System;
using System.Runtime.Serialization;
using System.Globalization;
using System.Security;


[Serializable]
internal class NativeNestedException : NativeLoadExceptionBase
{
	private const string NestedExceptionFormat = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
	
	private Exception nestedException;

	protected NativeNestedException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
		this.NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
	}
	
	public NativeNestedException(string message, Exception innerException, Exception nestedException) : base(message, innerException)
	{
		this.NestedException = nestedException;
	}
	
	public Exception NestedException
	{
		get
		{
			return this.nestedException;
		}
		set
		{
			this.nestedException = value;
		}
	}

	
	public override string ToString()
	{
		string primary;
		string nested;
		if (base.InnerException != null)
		{
			primary = base.InnerException.ToString();
		}
		else
		{
			primary = String.Empty;
		}
		if (this.NestedException != null)
		{
			nested = this.NestedException.ToString();
		}
		else
		{
			nested = String.Empty;
		}
		string message;
		if (base.Message != null)
		{
			message = base.Message;
		}
		else
		{
			message = String.Empty;
		}
		// The placeholders are filled in order: {0} the type, {1} the message, {2} the primary,
		// {3} the nested exception. GetType returns the runtime type, so a subclass prints its own
		// name.
		return String.Format(CultureInfo.CurrentCulture, NestedExceptionFormat, base.GetType(), message, primary, nested);
	}

	
	[SecurityCritical]
	public override void GetObjectData(SerializationInfo info, StreamingContext context)
	{
		base.GetObjectData(info, context);
		info.AddValue("NestedException", this.NestedException, typeof(Exception));
	}
}
