namespace PelmeLix {
     class EnumDefine
     { 
    }
}
