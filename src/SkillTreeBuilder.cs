/*
 * Builds the visual links of a skill tree at start by collecting every active SkillNode under this
 * object and creating one NodeConnection for each node that has a parent.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillTreeBuilder : MonoBehaviour
{
    [SerializeField] private NodeConnection connectionPrefab;
    [SerializeField] private RectTransform connectionsRoot;

    private List<SkillNode> nodes = new List<SkillNode>();
    private List<NodeConnection> connections = new List<NodeConnection>();

    void Start()
    {
        nodes.AddRange(GetComponentsInChildren<SkillNode>());
        print(nodes.Count);
        BuildTree();
    }
    private void BuildTree()
    {
        print("StartBuilding");
        foreach (var node in nodes)
        {
            // корень
            if (node.parentNode == null)
                continue;
            print("+connection");
            CreateConnection(node.parentNode, node);
        }
    }

    private void CreateConnection(SkillNode parent, SkillNode child)
    {
        // Spawned under connectionsRoot, which each connection reads as its parent container in
        // its Awake.
        NodeConnection conn = Instantiate(connectionPrefab, connectionsRoot);

        conn.Initialize(parent, child);

        connections.Add(conn);
    }
}
