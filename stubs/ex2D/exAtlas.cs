// Replacement for the ex2D sprite plug-in, which can't be had here: an atlas is a list of named
// elements, with no images.
using System;

public class exAtlas {
	public class Element {
		public string name;
	}

	public Element[] elements;

	public exAtlas (params string[] names) {
		elements= Array.ConvertAll(names, n => new Element { name= n });
	}

	/// <summary>
	/// The index of the element of that name, -1 when absent.
	/// </summary>
	public int GetIndexByName (string name) {
		return Array.FindIndex(elements, e => e.name == name);
	}
}
