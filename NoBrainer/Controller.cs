/*
 * Empty base class for controllers, with no state or behaviour.
 */
namespace WeldeVik.NoBrainer
{
  public class ControllerBase
  {
    public ControllerBase()
    {

    }
  }
}
