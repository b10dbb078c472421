/*
 * Wraps a Godot font with a bitmap font and a default size of 16, and creates its text-shader
 * material the first time it is read.
 */
using System;
using Godot;

namespace ZG
{
    public class Font : Object
    {
        internal Godot.Font gd;
        internal BitmapFont bitmap;
        Material _material;
        public Material material
        {
            get => _material ?? (_material = new Material(Shader.Find("GUI/Text Shader")) { name = name + " Material" });
            set => _material = value;
        }
        internal int defaultSize = 16;
    }
}
