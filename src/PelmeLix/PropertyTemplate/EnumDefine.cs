/*
 * Declares an empty class EnumDefine with no members.
 */
namespace PelmeLix {
     class EnumDefine
     { 
    }
}
