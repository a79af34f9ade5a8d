// Stand-in for AForge.Imaging's Tools: only the homography that HomographyWarp calls.
using System;
using System.Drawing;

namespace AForge.Imaging
{
	public static class Tools
	{
		/// <summary>
		/// The projective matrix that maps the four source points onto the four destination points.
		/// Its eight unknowns (the last element is 1) are solved from the four pairs by Gaussian elimination.
		/// </summary>
		public static MatrixH Homography(PointF[] source, PointF[] destination)
		{
			double[,] a = new double[8, 9];
			for (int i = 0; i < 4; i++)
			{
				double x = source[i].X, y = source[i].Y, u = destination[i].X, v = destination[i].Y;
				double[] rowU = { x, y, 1, 0, 0, 0, -x * u, -y * u, u };
				double[] rowV = { 0, 0, 0, x, y, 1, -x * v, -y * v, v };
				for (int j = 0; j < 9; j++)
				{
					a[2 * i, j] = rowU[j];
					a[2 * i + 1, j] = rowV[j];
				}
			}

			for (int column = 0; column < 8; column++)
			{
				int pivot = column;
				for (int row = column + 1; row < 8; row++)
				{
					if (Math.Abs(a[row, column]) > Math.Abs(a[pivot, column]))
						pivot = row;
				}
				if (Math.Abs(a[pivot, column]) < 1e-12)
					throw new ArgumentException("The points do not define a homography.");
				for (int j = 0; j < 9; j++)
				{
					double swap = a[column, j];
					a[column, j] = a[pivot, j];
					a[pivot, j] = swap;
				}
				for (int row = 0; row < 8; row++)
				{
					if (row == column)
						continue;
					double factor = a[row, column] / a[column, column];
					for (int j = column; j < 9; j++)
						a[row, j] -= factor * a[column, j];
				}
			}

			double[] elements = new double[9];
			for (int i = 0; i < 8; i++)
				elements[i] = a[i, 8] / a[i, i];
			elements[8] = 1;
			return new MatrixH(elements);
		}
	}
}
