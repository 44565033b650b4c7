/*
 * Draws a two-point line under a TextMesh's rendered bounds, checks the text once per frame and
 * redraws the line when the string changes.
 */
using UnityEngine;
 
// NOTE: Assign the unlit transparent shader to use Vertex Colors on mesh.
//
// Underlines a text object.
[RequireComponent(typeof(LineRenderer), typeof(TextMesh))]
public class UnderlineText : MonoBehaviour
{
	public Color m_LineColor;
	public float m_SpaceBetweenLineAndText;
	public float m_LineWidth;

	private TextMesh m_Text;
	private string m_CurrentText;
	private LineRenderer m_LineRenderer;

	void Start () 
	{
		m_Text = GetComponent<TextMesh>();
		m_LineRenderer = GetComponent<LineRenderer>();
		// Each component gets its own new material, so the color set in SetLine changes only this
		// line.
		m_LineRenderer.material = new Material(Shader.Find("TelraTia/Unlit Transparent"));
		m_CurrentText = m_Text.text;
		
		SetLine();
	}

	void Update()
	{
		// The line fields are read only in SetLine, so inspector edits take effect after the next
		// text change.
		if(m_CurrentText != m_Text.text)
		{
			m_CurrentText = m_Text.text;
			SetLine();
		}
	}

	private void SetLine()
	{
		m_LineRenderer.positionCount = 2;
		m_LineRenderer.material.color = m_LineColor;
		m_LineRenderer.startWidth = m_LineWidth;
		m_LineRenderer.endWidth = m_LineWidth;
		m_LineRenderer.useWorldSpace = false;

		Vector3 min = m_Text.GetComponent<Renderer>().bounds.min;
		min.y -= m_SpaceBetweenLineAndText;
		Vector3 max = m_Text.GetComponent<Renderer>().bounds.max;
		// Lowers max to the bottom edge: for bounds y from 1 to 3 with spacing 0.1, both ends land
		// at y 0.9.
		max.y -= m_Text.GetComponent<Renderer>().bounds.size.y + m_SpaceBetweenLineAndText;

		m_LineRenderer.SetPosition(0, m_Text.transform.InverseTransformPoint(min));
		m_LineRenderer.SetPosition(1, m_Text.transform.InverseTransformPoint(max));
	}
}
