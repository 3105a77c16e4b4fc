/*
 * Keeps one lazily created table that maps an order number to an entry method name. The table is
 * sorted by number, so walking OrderConfig in key order gives the method names in the order their
 * events are raised.
 */
using System.Collections;
using System.Collections.Generic;

namespace ResBluePrint
{
    /// <summary>
    /// 入口事件的发出顺序：Order -> 入口方法名（监听类入口先注册，再触发OnStart）
    /// </summary>
    public class OrderConfigManager
    {
        private static OrderConfigManager _instance;

        public static OrderConfigManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new OrderConfigManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// SortedList keeps its keys ascending, so iteration yields method names by Order. Its keys
        /// must be comparable with each other, and here they are all ints.
        /// </summary>
        public SortedList OrderConfig { get; private set; } = new SortedList();

        public OrderConfigManager()
        {
            SetOrderConfig(new List<OrderConfig>
            {
                new OrderConfig(0, "OnMessageReceiver"),
                new OrderConfig(1, "OnMessageReceiverPro"),
                new OrderConfig(2, "OnChangeVariable"),
                new OrderConfig(3, "OnUpdate"),
                new OrderConfig(4, "OnKeyDown"),
                new OrderConfig(5, "OnMouseDown"),
                new OrderConfig(6, "OnStart"),
                new OrderConfig(7, "OnExit"),
            });
        }

        /// <summary>
        /// 用配置记录重新设置顺序
        /// </summary>
        public void SetOrderConfig(List<OrderConfig> configs)
        {
            // Clearing first makes each call replace the whole table rather than merge into it.
            OrderConfig.Clear();
            foreach (OrderConfig config in configs)
            {
                // Indexer assignment instead of Add: a repeated Order overwrites the earlier name
                // instead of throwing.
                OrderConfig[config.Order] = config.MethodName;
            }
        }
    }
}
