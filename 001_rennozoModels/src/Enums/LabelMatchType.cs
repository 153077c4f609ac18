/*
 * Full and Exact share the value 0, so they compare equal.
 */
namespace rennozo.Models.Enums;

public enum LabelMatchType { Exact = 0, Partial = 1, Full = 0 }
