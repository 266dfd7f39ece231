/*
 * Exception for model load failures. Engine.RunAll catches it and records its message as a
 * warning. It offers message, inner-exception and serialization constructors.
 */
using System;
using System.Runtime.Serialization;


[Serializable]
internal class ModelLoadException : Exception
{
	protected ModelLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
	}
	
	public ModelLoadException(string message, Exception innerException) : base(message, innerException)
	{
	}
	public ModelLoadException(string message) : base(message)
	{
	}
}
