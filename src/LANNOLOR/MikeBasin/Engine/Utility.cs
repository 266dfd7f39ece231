/*
 * Declares an empty public unsafe class with no members.
 */
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using LANNOLOR.DHIfl;

namespace LANNOLOR.MikeBasin.Engine
{
	public unsafe class Utility
	{
	}
}
