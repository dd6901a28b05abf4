// Stand-in for the viewer host's libraries SMath.Manager, SMath.Controls, SMath.Math.Symbolic and
// SMath.Math.Numeric: nothing here calls a member of them, so each is compiled from this file as an
// assembly of that name with no members.
