/*
 * Base exception for failures while a C++ module loads. NativeNestedException extends it. The
 * constant holds text for a failure that follows the primary one.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal class NativeLoadExceptionBase : Exception
{
	public const string NestedFailureMessage = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
	

	protected NativeLoadExceptionBase(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
	
	public NativeLoadExceptionBase(string message, Exception innerException) : base(message, innerException)
	{
	}

    
	public NativeLoadExceptionBase(string message) : base(message)
	{
	}
}
