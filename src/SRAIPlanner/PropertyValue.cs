/*
 * Holds a boxed value together with its runtime type for internal use.
 */
namespace SRAIPlanner
{
    internal class Property
    {
        public System.Type PropertyType;
        public object Value;
    }
}
