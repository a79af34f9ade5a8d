// Stand-in for AForge.Imaging's MatrixH: a 3x3 projective matrix, with only the members HomographyWarp calls.
using System.Drawing;

namespace AForge.Imaging
{
	public class MatrixH
	{
		private readonly double[] _elements;

		public MatrixH(double[] elements)
		{
			_elements = elements;
		}

		/// <summary>
		/// Maps each point with the matrix and the perspective divide.
		/// </summary>
		public PointF[] TransformPoints(PointF[] points)
		{
			double[] m = _elements;
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				double x = points[i].X;
				double y = points[i].Y;
				double w = m[6] * x + m[7] * y + m[8];
				result[i] = new PointF((float)((m[0] * x + m[1] * y + m[2]) / w), (float)((m[3] * x + m[4] * y + m[5]) / w));
			}
			return result;
		}

		/// <summary>
		/// The matrix of the inverse mapping: the adjugate divided by the determinant.
		/// </summary>
		public MatrixH Inverse()
		{
			double[] m = _elements;
			double[] adjugate =
			{
				m[4] * m[8] - m[5] * m[7], m[2] * m[7] - m[1] * m[8], m[1] * m[5] - m[2] * m[4],
				m[5] * m[6] - m[3] * m[8], m[0] * m[8] - m[2] * m[6], m[2] * m[3] - m[0] * m[5],
				m[3] * m[7] - m[4] * m[6], m[1] * m[6] - m[0] * m[7], m[0] * m[4] - m[1] * m[3]
			};
			double determinant = m[0] * adjugate[0] + m[1] * adjugate[3] + m[2] * adjugate[6];
			for (int i = 0; i < adjugate.Length; i++)
			{
				adjugate[i] /= determinant;
			}
			return new MatrixH(adjugate);
		}
	}
}
