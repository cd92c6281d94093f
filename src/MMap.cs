/*
 * Plain data for a generated map, saved as JSON by SaveCurMap.
 */
using System.Collections.Generic;

public class MMap {
	public int startShowMapTime;
	public int startDrawMapTime;
	public int validity;
	public int drawMapValidity;

	public int id;
	public List<int> diggedPoint= new List<int>();
}
