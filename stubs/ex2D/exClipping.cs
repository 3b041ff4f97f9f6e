// Stands in for ex2D's exClipping: a plane that clips the planes registered with it.
using System.Collections.Generic;

public class exClipping : exPlane
{
	public List<exPlane> planes = new List<exPlane>();

	public void AddPlane(exPlane _plane)
	{
		if (_plane != null && !planes.Contains(_plane)) planes.Add(_plane);
	}
}
