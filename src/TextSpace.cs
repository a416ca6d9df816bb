/*
 * Adds extra horizontal spacing between characters by moving each glyph's vertices right in
 * proportion to the glyph's index.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections.Generic;


	[AddComponentMenu("UI/Effects/TextSpacing")]
	public class TextSpace : BaseMeshEffect {
		
		public float _textSpacing = 1.0f;

		public override void ModifyMesh(VertexHelper vh){ 
			if(!IsActive()||vh.currentVertCount==0){
				return;
			}
			List<UIVertex> vertexs = new List<UIVertex>();
			vh.GetUIVertexStream(vertexs);
			int count = vh.currentIndexCount;
			UIVertex tempVertex;
			
			// The stream holds 6 vertices per glyph, so i / 6 is the glyph index and glyph 0 (i
			// below 6) stays put.
			for(int i = 6; i < count; i++){
				tempVertex = vertexs[i];
				tempVertex.position += new Vector3( _textSpacing * (i / 6), 0, 0);
				vertexs[i] = tempVertex;
				// Each glyph has 4 shared vertices. Stream slots 0 to 2 map to vertices 0 to 2,
				// and slot 4 maps to vertex 3. For example, i=10 writes vertex 7, shifted by one
				// spacing.
				if(i % 6 <= 2){
					vh.SetUIVertex(tempVertex, i / 6 * 4 + i % 6);
				}
				if(i % 6 == 4){
					vh.SetUIVertex(tempVertex, i / 6 * 4 + i % 6 -1);
				}
				
			}
			
		}
		
}
