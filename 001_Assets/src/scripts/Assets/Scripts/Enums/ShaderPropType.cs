/*
 * Shader property kinds FLOAT = 0 through MATRIX = 6.
 */
using System;

[System.Serializable]
public enum ShaderPropType 
{
	FLOAT,
	COLOR,
	VECTOR,
	TEXTURE,
	OFFSET,
	SCALE,
	MATRIX
}
