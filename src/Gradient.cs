using UnityEngine;
using System.Collections.Generic;


// Added this so you can add it to stuff quickly.
[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : UnityEngine.UI.BaseMeshEffect {

	/// <summary>
	/// Vertical blends from EndColor at the bottom to StartColor at the top. Horizontal blends from
	/// EndColor at the left to StartColor at the right.
	/// </summary>
	public enum Type {
		Vertical,
		Horizontal
	};

	// What kind of direction does this gradient go?
	[SerializeField]
	public Type GradientType;

	// If mods don't work with the starting colors, override them!
	[SerializeField]
	private Color32 StartColor = Color.white;
	[SerializeField]
	private Color32 EndColor = Color.black;

	// Changing the Offset allows you to change where gradient changes happen.
	// IMPORTANT: Go all the way to 1.5 - this lets the image go very dark. 
	[SerializeField]
	[Range(-1.5f, 1.5f)]
	public float Offset = 0f;

	// Modifify adjusts Mesh vertexes every time they are rebuilt.
	// Not much call to cache this, so watch out!
	public override void ModifyMesh(UnityEngine.UI.VertexHelper helper)
	{
		// Ignore this if it's not enabled or there's no vertices to change
		if (!IsActive() || helper.currentVertCount == 0)
		{
			// Returning on zero vertices also keeps vertices[0] below from going out of range.
			return;
		}

		// Store our vertexes in a List so we can manipulate them
		List<UIVertex> vertices = new List<UIVertex>();
		// Bounds are read from the triangle stream, which repeats shared vertices, so they match
		// the bounds of the mesh vertices recoloured below.
		helper.GetUIVertexStream(vertices);

		// Get the count, we do length stuff a lot
		int vertCount = vertices.Count;
		
		// Okay, we're going to make this as generic as possible!
		// i.e. we're going to figure out things based on the vertexes stored in mesh.
		// This will allow us to change shape as needed, as well as to enforce direction!

		switch (GradientType)
		{
		case Type.Vertical:
		{
			// Our max and min positions
			float bottomY = vertices[0].position.y;
			float topY = vertices[0].position.y;

			// Store the current y value of the vertex we're looking at
			float currentY = 0f;

			// Store the overall Y distance
			float yValue = 0f;

			// Index 0 already seeded both bounds, so the loop stops at 1. An else-if is enough
			// because both bounds start from the same vertex.
			for (int i = vertCount - 1; i >= 1; --i)
			{
				// Find the overall height of the current drawing
				currentY = vertices[i].position.y;

				// Compare and contrast
				if (currentY > topY) {
					topY = currentY;
				}else if (currentY < bottomY) {
					bottomY = currentY;
				}
			}
			yValue = 1f/ (topY - bottomY);
			// Create a holder for our vertex info
			UIVertex VectorInfo = new UIVertex();

			// Okay, iterate over our mesh data
			for (int i = 0; i < helper.currentVertCount; ++i)
			{
				// The strength of our Y
				float normalizedY;

				helper.PopulateUIVertex(ref VectorInfo, i);

				// Lerp the color straight across our Graph Area
				normalizedY = ((VectorInfo.position.y - bottomY) * yValue)-Offset;
				VectorInfo.color = Color32.Lerp(EndColor, StartColor, normalizedY);

				// Set our new UIVertex
				helper.SetUIVertex(VectorInfo, i);
			}
			break;
		}
		case Type.Horizontal:
		{
			// Our max and min positions
			float leftX = vertices[0].position.x;
			float rightX = vertices[0].position.x;

			// Store the current x value of the vertex we're looking at
			float currentX = 0f;

			// Store the overall X distance
			float xValue = 0f;

			for (int i = vertCount - 1; i >= 1; --i)
			{
				// Find the overall width of the current drawing
				currentX = vertices[i].position.x;

				// Compare and contrast
				if (currentX > rightX) {
					rightX = currentX;
				}else if (currentX < leftX) {
					leftX = currentX;
				}
			}
			xValue = 1f/ (rightX - leftX);
			// Create a holder for our vertex info
			UIVertex VectorInfo = new UIVertex();

			// Okay, iterate over our mesh data
			for (int i = 0; i < helper.currentVertCount; ++i)
			{
				// The strength of our X
				float normalizedX;

				helper.PopulateUIVertex(ref VectorInfo, i);

				// Lerp the color straight across our Graph Area
				normalizedX = ((VectorInfo.position.x - leftX) * xValue)-Offset;
				VectorInfo.color = Color32.Lerp(EndColor, StartColor, normalizedX);

				// Set our new UIVertex
				helper.SetUIVertex(VectorInfo, i);
			}
			break;
		}
		}
	}
}
