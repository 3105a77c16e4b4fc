/*
 * Delegate signatures for blueprint callbacks: node data lists per manager name, node value
 * changes, node self-destruction by ID, value changes, and custom completion with a result list.
 */
using System;
using System.Collections.Generic;

namespace ResBluePrint
{
    public delegate void ModifyBPNodeDatasDelegate(string bpMngName, List<BPNodeData> dataList);

    public delegate void DataNodeValueChangeHandler(string nodeID, object value);
    public delegate void SelfDestroyDelegate(string nodeId);
    public delegate void GetValueChangeEventHandler(object value);

    /// <summary>
    /// Object here resolves to System.Object because only System is imported.
    /// </summary>
    public delegate void CustomFinished(List<Object> list);
}
