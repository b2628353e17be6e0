/*
 * Declares two void delegate types with no parameters, with identical signatures but distinct
 * types.
 */
using TELBELIA.DomainModel;
using System.Data.Common;
using System.Windows.Forms;

namespace Bread
{
	public delegate void AfterOrderDelegate();
	public delegate void AfterOrderDelegate1();
}
