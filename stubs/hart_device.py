#!/usr/bin/env python3
"""Stand-in for the HART flow meter (hardware, not rebuilt): answers HART frames on one end of a
pseudo-terminal pair made by socat, from state that it keeps. It is not the device's firmware.

Usage: hart_device.py DEVICE_END [--keep PROGRAM_END] [--device-type N] [--reg255 N]
--keep holds the program's end open so that socat outlives the program's reconnects.
"""
import argparse
import datetime
import os
import struct
import time

BAUD = 1200
INT_REGS = set(range(1, 29)) | {255}
UINT32_REGS = {29}
FLOAT_REGS = set(range(30, 47)) | set(range(55, 66))
DEFAULT_UNIT, FLOW, VOLUME, ADC1_FILT = 1, 30, 31, 32
L_H, M3_H, M3 = 138, 19, 43


def pack_ascii(text, size):
    """HART packed ASCII: 4 characters of 6 bits in 3 bytes."""
    text = text.upper().ljust(size * 4 // 3)[:size * 4 // 3]
    out = bytearray()
    for i in range(0, len(text), 4):
        bits = 0
        for ch in text[i:i + 4]:
            bits = (bits << 6) | (ord(ch) & 0x3F)
        out += bits.to_bytes(3, 'big')
    return bytes(out)


def f32(value):
    return struct.pack('>f', value)


class Device:
    def __init__(self, device_type, reg255):
        self.device_type = device_type
        self.device_id = 0x012345
        self.registers = {i: 0 for i in INT_REGS | UINT32_REGS}
        self.registers.update({i: 0.0 for i in FLOAT_REGS})
        self.registers[255] = reg255
        self.registers[ADC1_FILT] = 2048.5
        self.flow_lh = 600.0
        self.volume_m3 = 12.5
        self.started = time.monotonic()
        self.clock_offset = datetime.timedelta()
        self.lower_lh, self.upper_lh = 0.0, 1000.0
        self.current = 4.0

    def address(self):
        return bytes([(self.device_type >> 8) & 0x3F, self.device_type & 0xFF]) + self.device_id.to_bytes(3, 'big')

    def unit_factor(self):
        return 1000.0 if self.registers[DEFAULT_UNIT] == 1 else 1.0

    def read(self, index):
        if index == FLOW:
            return self.flow_lh / self.unit_factor()
        if index == VOLUME:
            return self.volume_m3 + self.flow_lh / 1000 * (time.monotonic() - self.started) / 3600
        return self.registers[index]

    def records(self, indexes, kinds):
        out = bytearray()
        for i in indexes:
            if i in INT_REGS and kinds == 'int':
                out += bytes([i]) + struct.pack('>H', self.read(i) & 0xFFFF)
            elif i in UINT32_REGS and kinds == 'float':
                out += bytes([i]) + struct.pack('>I', self.read(i))
            elif i in FLOAT_REGS and kinds == 'float':
                out += bytes([i]) + f32(self.read(i))
        return bytes(out)

    def command(self, cmd, data):
        """Returns (status1, reply data)."""
        unit = M3_H if self.registers[DEFAULT_UNIT] == 1 else L_H
        k = self.unit_factor()
        if cmd == 0:
            return 0, bytes([254, self.device_type >> 8, self.device_type & 0xFF, 5, 7, 1, 3, 2 << 3, 0]) + \
                self.device_id.to_bytes(3, 'big') + bytes([5, 4, 0, 0, 0, 0x60, 0x2B, 0x60, 0x2B, 1])
        if cmd == 7:
            return 0, bytes([0, 1])
        if cmd == 12:
            return 0, pack_ascii('ROTAMETER STAND-IN', 24)
        if cmd == 13:
            return 0, pack_ascii('FT101', 6) + pack_ascii('FLOW METER', 12) + bytes([15, 3, 124])
        if cmd == 14:
            return 0, self.device_id.to_bytes(3, 'big') + bytes([unit]) + f32(2000 / k) + f32(0) + f32(10 / k)
        if cmd == 15:
            return 0, bytes([0, 0, unit]) + f32(self.upper_lh / k) + f32(self.lower_lh / k) + f32(1.5) + bytes([251, 250, 0])
        if cmd == 16:
            return 0, (4711).to_bytes(3, 'big')
        if cmd == 20:
            return 0, b'Rotameter stand-in FT-101'.ljust(32, b'\0')
        if cmd == 36:
            self.upper_lh = self.flow_lh
            return 0, b''
        if cmd == 37:
            self.lower_lh = self.flow_lh
            return 0, b''
        if cmd in (40, 45):
            self.current = struct.unpack('>f', data[:4])[0]
            return 0, f32(self.current)
        if cmd == 50:
            return 0, bytes([0, 1, 250, 250])
        if cmd == 54:
            var_unit = M3 if data[0] == 1 else unit
            return 0, bytes([data[0]]) + self.device_id.to_bytes(3, 'big') + bytes([var_unit]) + \
                f32(1e6 if data[0] == 1 else 2000 / k) + f32(0) + f32(2.5 if data[0] == 1 else 1.5) + f32(0) + bytes([66, 250, 0, 0, 0])
        if cmd == 150:
            return 0, self.records(data, 'int')
        if cmd == 153:
            return 0, self.records(data, 'float')
        if cmd in (151, 152):
            size = 3 if cmd == 151 else 5
            indexes = []
            for i in range(0, len(data) - size + 1, size):
                index = data[i]
                if index in INT_REGS and cmd == 151:
                    self.registers[index] = int.from_bytes(data[i + 1:i + 3], 'big')
                elif index in UINT32_REGS and cmd == 152:
                    self.registers[index] = int.from_bytes(data[i + 1:i + 5], 'big')
                elif index in FLOAT_REGS and cmd == 152:
                    self.registers[index] = struct.unpack('>f', data[i + 1:i + 5])[0]
                else:
                    continue
                indexes.append(index)
            return 0, self.records(indexes, 'int' if cmd == 151 else 'float')
        if cmd == 162 and data:
            if data[0] == 0x09 and len(data) >= 7:
                d, m, y, hh, mm, ss = data[1:7]
                self.clock_offset = datetime.datetime(2000 + y, m, d, hh, mm, ss) - datetime.datetime.now()
            if data[0] == 0x0A:
                now = datetime.datetime.now() + self.clock_offset
                return 0, bytes([0x0A, now.day, now.month, now.year - 2000, now.hour, now.minute, now.second])
            return 0, bytes(data)
        return 64, b''


def checksum(frame):
    chk = 0
    for b in frame:
        chk ^= b
    return chk


def serve(fd, device):
    buf = bytearray()
    while True:
        chunk = os.read(fd, 256)
        if not chunk:
            return
        buf += chunk
        while True:
            while buf and buf[0] not in (0x02, 0x82):
                del buf[0]
            if not buf:
                break
            addr_len = 5 if buf[0] & 0x80 else 1
            if len(buf) < addr_len + 3 or len(buf) < addr_len + 4 + buf[addr_len + 2]:
                break
            size = addr_len + 4 + buf[addr_len + 2]
            frame, buf = bytes(buf[:size]), buf[size:]
            address = frame[1:1 + addr_len]
            if checksum(frame[:-1]) != frame[-1]:
                continue
            if addr_len == 1 and address[0] & 0x3F != 0:
                continue
            if addr_len == 5 and bytes([address[0] & 0x3F]) + address[1:] != device.address():
                continue
            cmd, data = frame[addr_len + 1], frame[addr_len + 3:-1]
            status1, reply = device.command(cmd, data)
            out = bytes([frame[0] | 0x04]) + address + bytes([cmd, len(reply) + 2, status1, 0]) + reply
            out = b'\xff' * 5 + out + bytes([checksum(out)])
            time.sleep(len(out) * 11 / BAUD)
            os.write(fd, out)


def main():
    parser = argparse.ArgumentParser(description='HART flow meter stand-in')
    parser.add_argument('device_end')
    parser.add_argument('--keep')
    parser.add_argument('--device-type', type=int, default=2859)
    parser.add_argument('--reg255', type=int, default=8)
    args = parser.parse_args()
    if args.keep:
        keep = os.open(args.keep, os.O_WRONLY | os.O_NOCTTY)
    serve(os.open(args.device_end, os.O_RDWR | os.O_NOCTTY), Device(args.device_type, args.reg255))


if __name__ == '__main__':
    main()
