/*
 * Large number split into base-1000 groups, one per unit in valueNames (the empty ones unit, then
 * A to F). Magnitudes sit in _values from the lowest unit up, and the sign is held apart in _sign.
 * Set adds into one unit, carrying through NextUnit or borrowing through GetForward. The + and -
 * operators copy the larger operand into a fresh value and then apply the other. Copies of the
 * struct share one _values list, and default(nuValue) has none, so only constructed values work.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public struct nuValue {
    static public string[] valueNames = { string.Empty, "A", "B", "C", "D", "E", "F" };
    static private char[] numberString = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
    static private List<string> unitStringLIST = new List<string>();

    static private int _max = 1000;

    private List<int> _values;
    private int _sign;

    /// <summary>
    /// Copies valueNames into unitStringLIST so that IndexOf maps a unit to its _values index: A is
    /// 1 and F is 6.
    /// </summary>
    static nuValue() {
        for (int i = 0; i < valueNames.Length; i++) {
            unitStringLIST.Add(valueNames[i]);
        }
    }

    /// <summary>
    /// Parses digits with an optional unit letter: 12B gives 12 in unit B, and 1500 gives 500 with
    /// a carry of 1 into A. The empty name is found at position 0 and skipped by the 0 &lt; t test.
    /// </summary>
    public nuValue(string s) {
        _values = new List<int>();
        _sign = 1;
        string unit = string.Empty;
        long num = 0;
        for (int i = 0; i < valueNames.Length; i++) {
            int t = s.IndexOf(valueNames[i]);
            if (0 < t) {
                unit = s.Remove(0, t);
                num = long.Parse(s.Remove(t));
                break;
            }
        }
        if (num == 0 && string.IsNullOrEmpty(unit)) {
            num = long.Parse(s);
        }
        if (0 > num) {
            _sign = -1;
            num = -num;
        }
        Set(num * _sign, unit);
    }

    /// <summary>
    /// Adds val to the amount at unit. For example, 500 in the ones group plus 700 gives 1200, so 1
    /// is carried into A by recursion and 200 stays. A negative result borrows 1000 from the next
    /// unit. A carry past F asks for a null unit, whose index of -1 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void Set(long val, string unit) {
        long o = GetNum(unit);
        long r = (o + val) * _sign;

        if (0 > r) {
            GetForward(unit);
            r = o + _max + val;
        } else if (r >= _max) {
            Set((r / _max) * _sign, NextUnit(unit));
            r = r % _max;
        }
        SetNum(unit, r);
    }

    /// <summary>
    /// Takes one from the next unit; a zero there borrows further up and becomes 999. For example,
    /// B=1 and A=0 become B=0 and A=999.
    /// </summary>
    public void GetForward(string unit) {
        string nextUnit = NextUnit(unit);
        long nextNum = GetNum(nextUnit);
        if (0 == nextNum) {
            nextNum = _max;
            GetForward(nextUnit);
        }
        nextNum--;
        SetNum(nextUnit, nextNum);
    }

    /// <summary>
    /// Pads _values with zeros up to the unit's index and returns the stored magnitude times _sign.
    /// </summary>
    public long GetNum(string unit) {
        int i = unitStringLIST.IndexOf(unit);
        if (_values.Count <= i) {
            for (int j = _values.Count; j <= i; j++) {
                _values.Add(0);
            }
        }
        return _values[i] * _sign;
    }

    public void SetNum(string unit, long val) {
        int i = unitStringLIST.IndexOf(unit);
        if (_values.Count <= i) {
            for (int j = _values.Count; j <= i; j++) {
                _values.Add(0);
            }
        }
        _values[i] = (int)val;
    }

    public string PrevUnit(string unit) {
        string rUnit = null;
        int index = unitStringLIST.IndexOf(unit);
        index -= 1;
        if (0 <= index) {
            rUnit = unitStringLIST[index];
        }
        return rUnit;
    }

    public string NextUnit(string unit) {
        string rUnit = null;
        int index = unitStringLIST.IndexOf(unit);
        index += 1;
        if (unitStringLIST.Count > index) {
            rUnit = unitStringLIST[index];
        }
        return rUnit;
    }

    /// <summary>
    /// Drops zero groups from the top but keeps at least one, so the count checks in &lt;= and
    /// &gt;= see the real length.
    /// </summary>
    public void Sort() {
        for (int i = _values.Count - 1; 1 < _values.Count && 0 == _values[i]; i = _values.Count - 1) {
            _values.RemoveAt(i);
        }
    }

    /// <summary>
    /// Compares magnitudes only and ignores _sign. Fewer groups means smaller; otherwise the
    /// highest differing group decides, and equal values give true.
    /// </summary>
    static public bool operator <=(nuValue l, nuValue r) {
        bool result = false;

        if (l._values.Count < r._values.Count) {
            result = true;
        } else if (l._values.Count == r._values.Count) {
            result = true;
            for (int i = l._values.Count - 1; 0 <= i; i--) {
                if (l._values[i] < r._values[i]) {
                    result = true;
                    break;
                } else if (l._values[i] > r._values[i]) {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    static public bool operator >=(nuValue l, nuValue r) {
        bool result = false;

        if (l._values.Count > r._values.Count) {
            result = true;
        } else if (l._values.Count == r._values.Count) {
            int i = l._values.Count - 1;
            while (0 < i && l._values[i] == r._values[i]) {
                i--;
            }
            if(l._values[i] >= r._values[i]) {
                result = true;
            }
        }

        return result;
    }

    /// <summary>
    /// Copies the larger magnitude into a value built from "0", then adds the smaller. For 1500 +
    /// 700, [500,1] is copied, and adding 700 gives [200,2], shown as 2.2A.
    /// </summary>
    static public nuValue operator +(nuValue l, nuValue r) {
        nuValue getVal = new nuValue("0");
        if (l <= r) {
            for (int i = r._values.Count - 1; 0 <= i; i--) {
                string unit = unitStringLIST[i];
                getVal.Set(r.GetNum(unit), unit);
            }
            r = l;
        } else {
            for (int i = l._values.Count - 1; 0 <= i; i--) {
                string unit = unitStringLIST[i];
                getVal.Set(l.GetNum(unit), unit);
            }
        }

        for (int i = r._values.Count - 1; 0 <= i; i--) {
            string unit = unitStringLIST[i];
            getVal.Set(r.GetNum(unit), unit);
        }

        getVal.Sort();

        return getVal;
    }

    static public nuValue operator +(nuValue l, string r) {
        nuValue tR = new nuValue(r);
        return l + tR;
    }

    static public nuValue operator +(nuValue l, long r) {
        nuValue tR = new nuValue(r.ToString());
        return l + tR;
    }

    /// <summary>
    /// The result takes l's sign, or r's sign negated when l is smaller. For 3 - 5, it copies 5,
    /// subtracts 3 to leave 2, and sets the sign to -1. For 1000 - 1, it borrows from A and leaves
    /// 999.
    /// </summary>
    static public nuValue operator -(nuValue l, nuValue r) {
        int sign = l._sign;
        nuValue getVal = new nuValue("0");
        if (!(l >= r)) {
            sign = -r._sign;
            for (int i = r._values.Count - 1; 0 <= i; i--) {
                string unit = unitStringLIST[i];
                getVal.Set(r.GetNum(unit), unit);
            }
            r = l;
        } else {
            for (int i = l._values.Count - 1; 0 <= i; i--) {
                string unit = unitStringLIST[i];
                getVal.Set(l.GetNum(unit), unit);
            }
        }

        for (int i = r._values.Count - 1; 0 <= i; i--) {
            string unit = unitStringLIST[i];
            getVal.Set(-r.GetNum(unit), unit);
        }

        getVal.Sort();
        getVal._sign = sign;

        return getVal;
    }

    static public nuValue operator -(nuValue l, string r) {
        nuValue tR = new nuValue(r);
        return l - tR;
    }

    static public nuValue operator -(nuValue l, long r) {
        nuValue tR = new nuValue(r.ToString());
        return l - tR;
    }

    /// <summary>
    /// Shows the top group plus one truncated decimal from the group below, so [999,2] gives 2.9A.
    /// </summary>
    public override string ToString() {
        int i = _values.Count - 1;
        string text = 0 < _sign ? string.Empty : "-"; 

        string unit = unitStringLIST[i];
        text += _values[i];

        if (0 <= --i) {
            text += "." + ((int)((_values[i] / 1000f) * 10)).ToString();
        }

        text += unit;

        return text;
    }

    /// <summary>
    /// Writes every group from the top, each followed by its unit, so [500,1] gives 1A500.
    /// </summary>
    public string ToStringAll() {
        string text = 0 < _sign ? string.Empty : "-";

        for (int i = _values.Count - 1; 0 <= i; i--) {
            string unit = unitStringLIST[i];
            text += _values[i] + unit;
        }

        return text;
    }
}
