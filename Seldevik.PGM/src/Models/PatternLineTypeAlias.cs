// PatternLineType is the name some files use for the line type of a PatternPath; it is the same type.
global using PatternLineType = Seldevik.PGM.Models.LineType;
