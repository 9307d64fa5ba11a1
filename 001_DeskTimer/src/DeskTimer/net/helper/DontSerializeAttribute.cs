/*
 * Declares an empty attribute class with no members or usage restrictions.
 */
using System;

namespace DeskTimer.net.helper
{
	public class DontSerializeAttribute: Attribute
	{
	}
}
