/*
 * Exception carrying the path of an image that could not be read.
 */
using System;

namespace Seldevik.Addins
{
	public class FailedImageLoad : Exception
	{
		private readonly string filePath;

		public string FilePath => this.filePath;

		public FailedImageLoad(string filePath) : base("Failed to read image: " + filePath) => this.filePath = filePath;
	}
}
