/*
 * Pairs an integer order with a method name, both set by the constructor.
 */
namespace ResBluePrint
{
    public class OrderConfig
    {
        public int Order;
        public string MethodName;
        public OrderConfig(int order,string methodName)
        {
            Order = order;
            MethodName = methodName;
        }
        
    }
}
