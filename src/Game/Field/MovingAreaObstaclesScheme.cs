/*
 * Parses one obstacle-scheme text into per-zone digit grids. Four integer header lines come first,
 * followed by the whole zone grid as lines of digit characters. In that grid each zone fills a
 * block of scheme rows by scheme columns. The blocks are separated and each is wrapped in a
 * MovingAreaZoneObstaclesScheme, in row-major zone order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Game.Field
{
	public class MovingAreaObstaclesScheme
	{
		public List<MovingAreaZoneObstaclesScheme> schemes = new List<MovingAreaZoneObstaclesScheme>();

        public MovingAreaObstaclesScheme(string scheme)
		{

			StringReader sr = new StringReader(scheme); 

			int rows = int.Parse(sr.ReadLine());
			int cols= int.Parse (sr.ReadLine ());
			// Header order is zone rows, zone columns, then the block's column count before its
			// row count.
			int schemesCols = int.Parse (sr.ReadLine ());
			int schemesRows = int.Parse (sr.ReadLine ());

			int[][][] outScheme = new int[cols*rows][][];
			for (int i = 0; i < outScheme.Length; ++i) {
				outScheme [i] = new int[schemesRows][];

				for (int j = 0; j < schemesRows; ++j)
					outScheme [i] [j] = new int[schemesCols];
			}

			for (int r = 0; r < rows*schemesRows; ++r) 
			{
				string str  = sr.ReadLine();
				// One empty line is skipped here, so groups of zone rows may be separated by a
				// blank line.
				if (str.Length == 0)
					str = sr.ReadLine ();

				int index = r / schemesRows;
				int schemeRowIndex = r % schemesRows;

				int count = 0;
				for (int c = 0; c < cols*schemesCols; ++c) 
				{
					// A single space before a digit is skipped; each cell is one character, stored
					// as its value minus '0'.
					int x = str [count++];
					if (x == ' ')
						x = str [count++];
					
					int ind = c / schemesCols;
					int schemeColInd = c % schemesCols;

					// Example with 2 zone columns and 3 by 3 blocks: text row 4 and digit 4 give
					// index 1 and ind 1. That is zone 1*2+1 = 3, local cell (1, 1).
					outScheme [index*cols + ind] [schemeRowIndex][schemeColInd] = x-'0';
				}
			}

			sr.Dispose ();

			for (int i = 0; i < outScheme.Length; ++i)
				schemes.Add(new MovingAreaZoneObstaclesScheme(outScheme [i]));
				

		}

		public MovingAreaZoneObstaclesScheme GetSchemeForZone(int index)
		{
			return schemes[index];
		}
	}
}
