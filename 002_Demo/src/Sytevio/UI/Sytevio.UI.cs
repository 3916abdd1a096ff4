using System.Web.UI;


namespace  Sytevio.UI
{
  public class Control:UserControl
  {
      public Control()
      {
      }
  }
}
