/*
 * Declares a flat list of named integer constants used as event kinds. No values are assigned, so
 * each member equals its zero-based position, giving 112 members numbered 0 to 111. The names
 * cluster by stage, such as update, install, module transfer, redundancy switch, application
 * synchronization, partition checks and install-stick creation, but the type itself groups
 * nothing. Any integer stored or exchanged for these members stays meaningful only while the
 * declaration order is unchanged.
 */
using VALVINOR.AN.PviServices;

namespace MIVEZA.CPUInstaller
{
    public enum MessageEventTypeWrapper
    {
        /// <summary>
        /// Holds value 0, so default(MessageEventTypeWrapper), a new array element or an unassigned
        /// field of this type all read as this member.
        /// </summary>
        UPDATE_COMMAND_STARTED,
        UPDATE_COMMAND_FINISHED,
        UPDATE_COMMAND_FINISHED_UNVERIFIED,
        UPDATE_AND_ACTIVATE_COMMAND_STARTED,
        UPDATE_AND_ACTIVATE_COMMAND_FINISHED,
        UPDATE_NOT_POSSIBLE,
        AUTOMATIC_UPDATE_COMMAND_STARTED,
        AUTOMATIC_UPDATE_COMMAND_WAITING,
        AUTOMATIC_UPDATE_COMMAND_FINISHED,
        /// <summary>
        /// INSTALL_COMMAND_STARTED is 9 because nine members come before it; inserting a member
        /// anywhere above renumbers it and every later member.
        /// </summary>
        INSTALL_COMMAND_STARTED,
        INSTALL_COMMAND_FINISHED,
        INSTALL_COMMAND_FINISHED_UNVERIFIED,
        INSTALL_AND_ACTIVATE_COMMAND_STARTED,
        INSTALL_AND_ACTIVATE_COMMAND_FINISHED,
        AUTOMATIC_INSTALL_COMMAND_STARTED,
        AUTOMATIC_INSTALL_COMMAND_WAITING,
        AUTOMATIC_INSTALL_COMMAND_FINISHED,
        CREATE_PIP_STARTED,
        CREATE_PIP_FINISHED,
        TOCWRITER_CANNOT_WRITE_TOC_FILE,
        MODULETRANSFER_STARTED,
        MODULETRANSFER_FINISHED,
        MODULETRANSFER_DOWNLOAD_ERROR,
        MODULETRANSFER_DOWNLOAD_FINISHED,
        MODULETRANSFER_DOWNLOAD_WAITING_FOR_FINISHED,
        MODULETRANSFER_DOWNLOAD_REBOOT_REQUIRED,
        MODULETRANSFER_DOWNLOAD_REBOOT_REQUIRED_CONTINUE_WITHOUT_WAITING_FOR_RECONNECT,
        TOCREQUEST_STARTED,
        TOCREQUEST_NO_TOC_DATA,
        TOCREQUEST_FINISHED,
        /// <summary>
        /// REDUNDANCYSWITCH_STARTED is 30; an integer outside 0 to 111 still casts to this type
        /// without error but matches no name.
        /// </summary>
        REDUNDANCYSWITCH_STARTED,
        REDUNDANCYSWITCH_RUNNING,
        REDUNDANCYSWITCH_WAITING_FOR_CPU_RECONNECT,
        REDUNDANCYSWITCH_WAITING_FOR_ACTIVECPUCHANGED_EVENT,
        REDUNDANCYSWITCH_NOT_NEEDED,
        WAITING_FOR_INFORMATIONS_OF_PARTNER_CPU,
        REDUNDANCY_SWITCH_NOT_POSSIBLE_NO_PARTNER_CPU_FOUND,
        REDUNDANCYSWITCH_FINISHED,
        STARTING_APPLICATION_SYNCHRONISATION,
        APPLICATION_SYNCHRONIZATION_TRIGGERED,
        APPLICATION_SYNCHRONIZATION_WAITING_FOR_PARTNER_CPU_RECONNECT,
        APPLICATION_SYNCHRONIZATION_WAITING_FOR_PARTNER_CPU,
        APPLICATION_SYNCHRONIZATION_STARTED,
        APPLICATION_SYNCHRONIZATION_RUNNING,
        APPLICATION_SYNCHRONIZATION_NOT_NEEDED,
        APPLICATION_SYNCHRONIZATION_FINISHED,
        APPLICATION_SYNCHRONIZATION_NOT_POSSIBLE,
        /// <summary>
        /// GENERIC_MESSAGE is 47; appending new members after TRANSFER_OS_FINISHED keeps it and all
        /// other existing values unchanged.
        /// </summary>
        GENERIC_MESSAGE,
        MODULTRANSFERBUILDER_ARGUMENTS,
        WRITEPARTITIONTABLE,
        READPARTITIONTABLE,
        REDUNDANCYINFO_CHANGED,
        ACTIVE_CPU_CHANGED,
        DISCONNECTED,
        EMPTY_FOLDER,
        LENGTH_GZ_W,
        MSG_FILE_PATH_TOO_LONG,
        FILE_WITHOUT_CLASS,
        EMPTY_CLASS_FOLDER,
        START_GET_STATE,
        END_GET_STATE,
        UNKNOWN_AR_CLASS,
        WAITING_FOR_CPU_IN_SYNC,
        CPU_IN_SYNC_DONE,
        APP_SYNCHED_100,
        GET_PROJECT_TOC,
        GET_TARGET_TOC,
        COMPARE_TOCS,
        CHECKING_F2T_STRUCTURE,
        COPYING_ADDITIONAL_FOLDER,
        GANSL_FAILED,
        PREPARE_NON_FIXTOC_DATA,
        PREPARE_FIXTOC_DATA,
        TARGET_NOT_FOUND,
        CONFIG_ID_DIFFERENCE,
        AR_VERSION_DIFFERENCE_REQUIRES_INSTALL,
        PARTITIONING_DIFFERENCE,
        TRANSFERMODULE_PRESENT,
        CHECK_UPDATE_POSSIBLE_ACTIVE,
        CHECK_UPDATE_POSSIBLE_INACTIVE,
        MSG_PARTITION_COUNT_DIFFERENT,
        MSG_PARTITION_NOT_BIG_ENOUGH,
        MSG_LIMITED_PARTITION_TOO_BIG,
        MSG_PROJECT_DOES_NOT_FIT_ON_STORAGE,
        MSG_PROJECT_DOES_NOT_FIT_ON_STORAGE_SLIGHTLY,
        /// <summary>
        /// TRANSFER_PROGRESS is 85; ToString on this value yields the member name, so renaming a
        /// member changes any text produced from it while its number stays.
        /// </summary>
        TRANSFER_PROGRESS,
        CLEAN_TEMP_FILES,
        READ_TRANSFER_LIST,
        WRITE_PIPRI_AND_TIL,
        CREATING_ZIP_START,
        CREATING_ZIP_DONE,
        WRITING_PROJECTINFO,
        WRITING_TCFG,
        COPY_FILE_TO_INSTALLSTICK,
        USB_SKIPPING_FILESYSTEMINFO_DELETION,
        CREATE_PIP_AND_REMOTEINSTALLTRUCTURE_STARTED,
        CREATE_PIP_AND_REMOTEINSTALLTRUCTURE_FINISHED,
        CREATE_REMOTEINSTALLTRUCTURE_STARTED,
        CREATE_REMOTEINSTALLTRUCTURE_FINISHED,
        WRITE_BASE_AR_STRUCTURE_START,
        WRITE_BASE_AR_STRUCTURE_END,
        ZIP_EXTRACTOR_START,
        ZIP_EXTRACTOR_END,
        CREATE_INSTALL_STICK_PREPARE_STICK_START,
        CREATE_INSTALL_STICK_PREPARE_STICK_END,
        CREATE_INSTALL_STICK_COPY_INSTALL_STICK_CONTENT_START,
        CREATE_INSTALL_STICK_COPY_INSTALL_STICK_CONTENT_END,
        EVENTID_MESSAGE,
        TRANSFER_OS_NECESSARY,
        TRANSFER_OS_PREPARING_UPDATE_MODULE,
        TRANSFER_OS_DOWNLOADING_UPDATE_MODULE,
        /// <summary>
        /// Last member, value 111; C# allows the trailing comma, so a new member can be appended
        /// without touching this line.
        /// </summary>
        TRANSFER_OS_FINISHED,
    }
}
