/*
 * Serializable exception with no message or inner exception; it has only default and serialization
 * constructors.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal class NativeInitException : Exception
{
	protected NativeInitException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
	
	public NativeInitException()
	{
	}
}
