/*
 * Evaluates a Bézier curve of any degree from its control points, and can draw it through a
 * LineRenderer. Initiate stores the points and precomputes two ratios: where the curve's z first
 * changes sign, and where its height first drops. The height searches begin at whichever of those
 * ratios is later. Start sets up the LineRenderer, so Initiate with drawCurve set must run after
 * Start for RenderCurve to find it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BezierCurve : MonoBehaviour {

	[HideInInspector] public bool drawCurve;

	private int numberOfPoints = 20;
	private Vector3[] posList;

	private float crossNetTimeRatio;
	private float apexTimeRatio;

	private LineRenderer lineRenderer;
	private Color lineRendererColor = Color.blue;
	private float lineRendererWidth = 0.05f;
	private int lineRendererNumberOfVertex = 10;

	void Start( ) {

		lineRenderer = GetComponent<LineRenderer>();
		if(lineRenderer == null) {
			lineRenderer = gameObject.AddComponent<LineRenderer>();
		}

		lineRenderer.useWorldSpace = true;
		lineRenderer.material = new Material(Shader.Find("Mobile/Particles/Additive"));
		lineRenderer.SetWidth(lineRendererWidth, lineRendererWidth);
		lineRendererColor.a = 0.3f;
		lineRenderer.SetColors(lineRendererColor, lineRendererColor);
		lineRenderer.SetVertexCount(0);
		lineRenderer.castShadows = false;
		lineRenderer.receiveShadows = false;
	}

	public void Initiate(int totalOfPoints, List<Vector3> guidingPointsList) {
		Initiate(totalOfPoints, guidingPointsList.ToArray());
	}

	public void Initiate(int totalOfPoints, Vector3[] guidingPoints) {

		numberOfPoints = totalOfPoints;
		posList = guidingPoints;

		CalculateCrossNetTimeRatio();
		CalculateApexTimeRatio();

		if(drawCurve) {
			RenderCurve();
		}
	}

	public Vector3 GetPosition(float ratio) {
		ratio = Mathf.Clamp01(ratio);
		return BezierCurveFormula(ratio, posList);
	}

	void RenderCurve() {

		lineRenderer.SetVertexCount(lineRendererNumberOfVertex + 1);

		for(int i = 0; i <= lineRendererNumberOfVertex; i++) {
			lineRenderer.SetPosition(i, BezierCurveFormula((float)i / lineRendererNumberOfVertex, posList));
		}
	}

	public Vector3[] GetHandlesPositionList() {
		return posList;
	}

	Vector3 BezierCurveFormula(float t, Vector3[] points) {
		return BezierCurveFormula(0, t, points);
	}

	/// <summary>
	/// Sums the Bernstein terms from index i up to n = Length - 1, each point weighted by
	/// (1-t)^(n-i) · t^i · MyMath.Binomial(i, n); for a single point the do-while runs once and
	/// returns that point.
	/// </summary>
	Vector3 BezierCurveFormula(int i, float t, Vector3[] points) {
		
		float n = points.Length - 1;
		
		Vector3 output = new Vector3( );
		
		do {
			output += Mathf.Pow(1 - t, n - i) * Mathf.Pow(t, i) * points[i] * MyMath.Binomial(i, n);
			i++;
		} while(i <= n);

		return output;
	}

	void CalculateCrossNetTimeRatio( ) {

		float initialSign = Mathf.Sign(posList[0].z);
		float t = 0;

		// Samples in steps of 0.01; if z never changes sign, the float sum ends at or just past 1,
		// which the next check clamps.
		for(; t < 1; t += 0.01f) {
			if(Mathf.Sign(BezierCurveFormula(t, posList).z) != initialSign) break;
		}

		if(t > 1) t = 1;
		crossNetTimeRatio = t;
	}

	void CalculateApexTimeRatio( ) {

		// Starting lastY at 0 means a curve whose first point has negative y gives an apex ratio
		// of 0.
		float lastY = 0;
		float t = 0;
		Vector3 pos = Vector3.zero;

		for(; t < 1; t += 0.05f) {
			pos = BezierCurveFormula(t, posList);
			if(lastY > pos.y) break;
			lastY = pos.y;
		}

		if(t > 1) t = 1;
		apexTimeRatio = t;
	}

	public float GetCrossNetTimeRatio( ) {
		return crossNetTimeRatio;
	}

	public Vector3 GetCrossNetPosition( ) {
		return BezierCurveFormula(crossNetTimeRatio, posList);
	}

	public float GetApexTimeRatio( ) {
		return apexTimeRatio;
	}

	public Vector3 GetPositionNearY(float startCurveRatio, float targetY) {

		float t = startCurveRatio;
		Vector3 current = posList[posList.Length - 1];
		Vector3 last = posList[0];
		bool found = false;

		if(t < crossNetTimeRatio) t = crossNetTimeRatio;
		if(t < apexTimeRatio) t = apexTimeRatio;

		// Returns the last sample still at or above targetY before the first one below it; if the
		// very first sample is already below, this is posList[0], and Vector3.zero if none falls
		// below before t reaches 1.
		for(; t < 1; t += 0.01f) {

			current = BezierCurveFormula(0, t, posList);

			if(current.y < targetY) {
				found = true;
				break;
			}

			last = current;
		}

		if(found) return last;
		
		return Vector3.zero;
	}

	public float GetCurveRatioNearY(float startCurveRatio, float targetY) {
		
		float t = startCurveRatio;
		Vector3 current;
		bool found = false;

		// Stays 0 when the first sample is already below targetY, which matches the not-found
		// result.
		float lastT = 0;

		if(t < crossNetTimeRatio) t = crossNetTimeRatio;
		if(t < apexTimeRatio) t = apexTimeRatio;

		for(; t < 1; t += 0.01f) {
			
			current = BezierCurveFormula(0, t, posList);
			
			if(current.y < targetY) {
				found = true;
				break;
			}
			
			lastT = t;
		}
		
		if(found) return lastT;
		
		return 0;
	}

}
