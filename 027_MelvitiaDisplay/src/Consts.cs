/*
 * Display constants. DEV_ERR_CODE maps the code a channel value in the device-state state carries to
 * its description; no file of the project names such codes or texts, so the table is empty and a
 * channel shows only the value's own text (FloatAndState.ToString).
 */
using System.Collections.Generic;

namespace Melvitia.Display
{
    public static class Consts
    {
        public static readonly Dictionary<int, string> DEV_ERR_CODE = new Dictionary<int, string>();
    }
}
