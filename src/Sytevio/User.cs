/*
 * Declares an internal User class whose only member is an empty constructor.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Sytevio.Data;
using Sytevio.UI;

namespace Sytevio
{
	/// <summary>
	/// user 的摘要说明
	/// </summary>
	class User
	{
		public User()
		{
		}
	}
}
