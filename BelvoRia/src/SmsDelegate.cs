/*
 * Declares an empty class whose only member is a constructor that does nothing.
 */
namespace BelvoRia
{
    public class SmsDelegate
    {
        public SmsDelegate()
        {

        }
    }
}
