using UnityEngine;
using System.Collections.Generic;

	/// <summary>
	/// Path Finder interface, required to create a new path finder and use it with WMG_Link. All path finders must implement these methods.
	/// </summary>
	public interface IWMG_Path_Finding {
		/// <summary>
		/// Find the shortest path between nodes.
		/// </summary>
		/// <param name="fromNode">From node.</param>
		/// <param name="toNode">To node.</param>
		List<WMG_Link> FindShortestPathBetweenNodes(WMG_Node fromNode, WMG_Node toNode);
		/// <summary>
		/// Find the shortest path weighted. If includeRadii is true, 
		/// weighted path will account for the radii of each node in the path. If it is false, only the distance between nodes will matter.
		/// </summary>
		/// <param name="fromNode">From node.</param>
		/// <param name="toNode">To node.</param>
		/// <param name="includeRadii">If set to <c>true</c> includes node radii.</param>
		List<WMG_Link> FindShortestPathBetweenNodesWeighted(WMG_Node fromNode, WMG_Node toNode, bool includeRadii);
	}
