/*
 * Association level and type enumerations, each numbered from zero in listed order.
 */
namespace SydaTia {
    public enum ASSOCIATIONLEVEL {
        AL_MACHINE, AL_EFFECTIVE, AL_USER
    }
    public enum ASSOCIATIONTYPE {
        AT_FILEEXTENSION, AT_URLPROTOCOL, AT_STARTMENUCLIENT, AT_MIMETYPE
    }

}
