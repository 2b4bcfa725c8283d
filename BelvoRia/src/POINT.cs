/*
 * Holds a mutable pair of double coordinates, set through the constructor's arguments.
 */
using System.Windows.Forms;
using Microsoft.Win32;
using System.Security.Principal;


namespace BelvoRia
{
	public struct POINT
	{
		public double x;
		public double y;
		public POINT (double a, double b)
		{
			x = a;
			y = b;
		}
	}
};
