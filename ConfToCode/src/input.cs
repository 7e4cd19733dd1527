/*
 * An immutable pair of a source string and a type string, set by the constructor and read through
 * two accessors.
 */
using System;

namespace ConfToCode
{
    public class input {
        private String source;
        private String type;

        public input(String s, String t) {
            source = s;
            type = t;
        }

        // accessors
        public String getSource() {
            return source;
        }

        public String getType() {
            return type;
        }
    }
}
